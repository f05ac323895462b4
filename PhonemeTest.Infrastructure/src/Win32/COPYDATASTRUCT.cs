using System.Runtime.InteropServices;

namespace Norlebex.PhonemeTest.Infrastructure.Win32
{
    /// <summary>
    /// Sequential layout keeps the field order needed for native marshalling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public int dwData;
        public int cbData;
        /// <summary>
        /// The fields are 32-bit ints, so a pointer here fits only in 32-bit processes.
        /// </summary>
        public int lpData;
        public COPYDATASTRUCT(int dwData, int cbData, int lpData)
        {
            this.dwData = dwData;
            this.cbData = cbData;
            this.lpData = lpData;
        }
    }
}
