/*
 * The USB drivers that UsbDriverManager.Install handles, in array order.
 */
namespace Norlebex.Chinook.Installation.Drivers.Usb
{
    public interface IUsbDriversConfiguration
    {
        IUsbDriverFileInfo[] SupportedUsbDriverFiles { get; }
    }
}
