/*
 * Keeps a log service, which the constructor passes through ArgumentNotNull; UsbDriverInstaller
 * stores an instance but calls none of its members.
 */
using Norlebex.Chinook.Installation.Common;

namespace Norlebex.Chinook.Installation.Drivers.Usb
{
    public class RegistryAccess
    {
        private readonly ILogService _logService;

        public RegistryAccess(ILogService logService)
        {
            _logService = logService.ArgumentNotNull("logService");
        }
    }
}
