/*
 * Describes one .inf file found for a device id; DriverVersion is null when the file has no
 * DriverVer entry.
 */
using System;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    public interface IInfFileInfo
    {
        string DeviceId { get; }
        string FileName { get; }
        Version DriverVersion { get; }
    }
}
