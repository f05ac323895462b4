using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    /// <summary>
    /// Reads the device ids and the driver version ("DriverVer=date,version" in the [Version]
    /// section) of an .inf file.
    /// </summary>
    public class InfFileParser
    {
        private static readonly Regex DriverVersionRegex = new Regex(@"^\s*DriverVer\s*=[^,]*,\s*([0-9.]+)", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Device ids are compared without regard to case, as Windows does.
        /// </summary>
        public bool MatchDeviceId(string deviceId, string infFilePath)
        {
            return File.ReadAllText(infFilePath).IndexOf(deviceId, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// DriverVersion stays null when the file has no DriverVer entry.
        /// </summary>
        public IInfFileInfo GetInfFileInfo(string deviceId, string infFilePath)
        {
            var driverVersionMatch = DriverVersionRegex.Match(File.ReadAllText(infFilePath));

            return new InfFileInfo
                       {
                           DeviceId = deviceId,
                           FileName = Path.GetFileName(infFilePath),
                           DriverVersion = driverVersionMatch.Success ? new Version(driverVersionMatch.Groups[1].Value) : null
                       };
        }
    }
}
