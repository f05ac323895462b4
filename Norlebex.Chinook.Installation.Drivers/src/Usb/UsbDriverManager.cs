/*
 * For each configured USB driver, decides whether an install is needed. It builds the device id
 * from the vendor and product ids and asks InfFileManager for the installed OEM .inf files that
 * contain that id. The driver is skipped when one of them is recent enough. Otherwise every such
 * file is removed before UsbDriverInstaller copies in the configured one.
 */
using System.Globalization;
using System.Linq;
using Norlebex.Chinook.Installation.Common;
using Norlebex.Chinook.Installation.Drivers.Configuration;

namespace Norlebex.Chinook.Installation.Drivers.Usb
{
    public class UsbDriverManager
    {
        private readonly InfFileManager _infFileManager;
        private readonly UsbDriverInstaller _usbDriverInstaller;
        private readonly ILogService _logService;
        private readonly IUsbDriversConfiguration _configuration;

        public UsbDriverManager(InfFileManager infFileManager, UsbDriverInstaller usbDriverInstaller, ILogService logService, IUsbDriversConfiguration configuration)
        {
            _infFileManager = infFileManager.ArgumentNotNull("infFileManager");
            _usbDriverInstaller = usbDriverInstaller.ArgumentNotNull("usbDriverInstaller");
            _logService = logService.ArgumentNotNull("logService");
            _configuration = configuration.ArgumentNotNull("configuration");
        }

        /// <summary>
        /// For each configured driver: when no installed OEM .inf file of its device has at least
        /// the minimum version required, the installed ones are removed and the configured one
        /// is installed.
        /// </summary>
        public void Install()
        {
            // There is no try/catch, so an exception for one driver ends the loop and later
            // drivers are not handled.
            foreach (var usbDriverFile in _configuration.SupportedUsbDriverFiles)
            {
                // X4 gives at least four upper-case hex digits. For example, VendorId 0x0403 and
                // ProductId 0x6001 give USB\VID_0403&PID_6001.
                var deviceId = string.Format(CultureInfo.InvariantCulture, @"USB\VID_{0:X4}&PID_{1:X4}", usbDriverFile.VendorId, usbDriverFile.ProductId);
                var installedInfFiles = _infFileManager.GetAllInfFilesIncludingDeviceId(deviceId);

                // A file whose DriverVersion is null ranks below any minimum, so it never counts
                // as up to date. An empty list also leads to an install.
                if (installedInfFiles.Any(infFile => infFile.DriverVersion >= usbDriverFile.MinimumDriverVersionRequired))
                {
                    _logService.InfoFormat("The driver of DeviceID '{0}' is up to date (minimum version required '{1}').", deviceId, usbDriverFile.MinimumDriverVersionRequired);
                    continue;
                }

                // The old packages for the device are removed before the new one is added, so the
                // freshly installed file is not among the files removed.
                _infFileManager.RemoveAllInfFilesIncludingDeviceId(deviceId);
                _usbDriverInstaller.Install(deviceId, usbDriverFile);
            }
        }
    }
}
