/*
 * Installs one USB driver package. It resolves the configured .inf path under the installation
 * folder and has InfFileManager check that path against the device id and the expected version. It
 * then registers the package with Windows through SetupCopyOEMInf, and turns a failed call into a
 * Win32Exception.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Norlebex.Chinook.Installation.Common;
using Norlebex.Chinook.Installation.Drivers.Configuration;
using Norlebex.Chinook.Installation.Drivers.Configuration.WinApi;

namespace Norlebex.Chinook.Installation.Drivers.Usb
{
    public class UsbDriverInstaller
    {
        private readonly InfFileManager _infFileManager;
        private readonly RegistryAccess _registryAccess;
        private readonly string _installationDirectory;
        private readonly ILogService _logService;

        public UsbDriverInstaller(InfFileManager infFileManager, RegistryAccess registryAccess, string installationDirectory, ILogService logService)
        {
            _infFileManager = infFileManager.ArgumentNotNull("infFileManager");
            _registryAccess = registryAccess.ArgumentNotNull("registryAccess");
            _installationDirectory = installationDirectory.ArgumentNotNullOrEmpty("installationDirectory");
            _logService = logService.ArgumentNotNull("logService");
        }

        /// <summary>
        /// Copies the configured .inf file, once its device id and version are checked, into the
        /// system's OEM .inf files, where Windows finds it for the device.
        /// </summary>
        public void Install(string deviceId, IUsbDriverFileInfo usbDriverFile)
        {
            // Path.Combine uses a rooted RelativePathToInfFile as it is and drops the installation
            // folder.
            var infFilePath = Path.Combine(_installationDirectory, usbDriverFile.RelativePathToInfFile);
            // This check comes first, so the copy runs only once this call has returned.
            _infFileManager.AssertDeviceIdAndVersionMatchToContentOfInfFile(deviceId, usbDriverFile.ActualDriverVersion, infFilePath);

            _logService.InfoFormat("Install the driver '{0}' (version '{1}') for DeviceID '{2}'.", infFilePath, usbDriverFile.ActualDriverVersion, deviceId);
            // The .inf file's own folder is the source media path, so files it references are
            // looked for next to it. Copy style 0 with a null destination requests no options and
            // no returned name.
            if (!SafeNativeMethods.SetupCopyOEMInf(infFilePath, Path.GetDirectoryName(infFilePath), SafeNativeMethods.SPOST_PATH, 0, null, 0, System.IntPtr.Zero, System.IntPtr.Zero))
            {
                // The error code is read right after the failed call, before any other call can
                // replace the last error.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
