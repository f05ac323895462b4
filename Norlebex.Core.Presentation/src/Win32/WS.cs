namespace Norlebex.Core.Presentation.Win32
{
    using System;

    /// <summary>
    /// Window styles.
    /// </summary>
    [Flags]
    public enum WS : uint
    {
        /// <summary>
        /// Flags combine with bitwise OR, e.g. WS_VISIBLE | WS_CHILD gives 0x50000000.
        /// </summary>
        WS_VISIBLE = 0x10000000,
        WS_CHILD = 0x40000000
    }
}
