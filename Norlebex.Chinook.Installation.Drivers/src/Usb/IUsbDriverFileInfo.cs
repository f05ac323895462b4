/*
 * One configured USB driver: its vendor and product ids, its .inf path relative to the
 * installation folder, the version it ships and the lowest acceptable installed version.
 */
using System;

namespace Norlebex.Chinook.Installation.Drivers.Usb
{
    public interface IUsbDriverFileInfo
    {
        int VendorId { get; }
        int ProductId { get; }
        string RelativePathToInfFile { get; }
        Version ActualDriverVersion { get; }
        Version MinimumDriverVersionRequired { get; }
    }
}
