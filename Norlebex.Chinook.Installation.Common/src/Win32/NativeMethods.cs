/*
 * Managed copies of the Win32 SECURITY_ATTRIBUTES and SECURITY_DESCRIPTOR structures. Structs
 * default to sequential layout, so fields keep declaration order when marshalled; bInheritHandle
 * is Int32 because a Win32 BOOL is four bytes.
 */
using System;

namespace Norlebex.Chinook.Installation.Common.Win32
{
    internal static class NativeMethods
    {
        public struct SECURITY_ATTRIBUTES
        {
            public Int32 nLength;
            public IntPtr lpSecurityDescriptor;
            public Int32 bInheritHandle;
        }

        public struct SECURITY_DESCRIPTOR
        {
            public byte revision;
            public byte size;
            public short control;
            public IntPtr owner;
            public IntPtr group;
            public IntPtr sacl;
            public IntPtr dacl;
        }
    }
}
