/*
 * Adds to the common custom action parameters the installation folder, plus the configuration file
 * and section that are read.
 */
using Norlebex.Chinook.Installation.Common.CustomActions;

namespace Norlebex.Chinook.Installation.Drivers.CustomActions.InstallUsbDrivers
{
    internal interface IInstallUsbDriversActionParameters : ICustomActionParameters
    {
        string InstallationDirectory { get; }
        string ConfigFileFullPath { get; }
        string ConfigSectionName { get; }
    }
}
