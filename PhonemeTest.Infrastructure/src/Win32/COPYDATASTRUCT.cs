/*
 * Sequential-layout copy of the Win32 COPYDATASTRUCT used with WM_COPYDATA, holding a
 * caller-defined value, a byte count and a data pointer. The constructor widens the int dwData to
 * a pointer-sized IntPtr.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.PhonemeTest.Infrastructure.Win32
{
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
        public COPYDATASTRUCT(int dwData, int cbData, IntPtr lpData)
        {
            this.dwData = new IntPtr(dwData);
            this.cbData = cbData;
            this.lpData = lpData;
        }
    }
}
