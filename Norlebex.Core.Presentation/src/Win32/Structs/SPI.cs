namespace Norlebex.Core.Presentation.Win32.Structs
{
    /// <summary>
    /// System parameters for SystemParametersInfo.
    /// </summary>
    public enum SPI : uint
    {
        /// <summary>
        /// Retrieves the work area of the primary monitor.
        /// </summary>
        GETWORKAREA = 0x0030
    }
}
