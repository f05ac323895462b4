/*
 * Managed layouts of the Win32 SECURITY_ATTRIBUTES and SECURITY_DESCRIPTOR structures and the
 * access-right flags for synchronization objects, used by the mutex P/Invoke calls.
 */
using System;

namespace Norlebex.Installation.Libraries.Common.Win32
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Copied to unmanaged memory for CreateMutex; nLength must hold the structure's own size,
        /// and bInheritHandle is a Win32 BOOL where nonzero means inheritable.
        /// </summary>
        public struct SECURITY_ATTRIBUTES
        {
            public Int32 nLength;
            public IntPtr lpSecurityDescriptor;
            public Int32 bInheritHandle;
        }

        /// <summary>
        /// Field order and widths mirror the native absolute descriptor, which
        /// InitializeSecurityDescriptor fills in place.
        /// </summary>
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

        /// <summary>
        /// Access rights passed to OpenMutex; SYNCHRONIZE and MUTEX_MODIFY_STATE are used here.
        /// </summary>
        [Flags]
        public enum SyncObjectAccess : uint
        {
            DELETE = 0x00010000,
            READ_CONTROL = 0x00020000,
            WRITE_DAC = 0x00040000,
            WRITE_OWNER = 0x00080000,
            /// <summary>
            /// Right to wait on the object.
            /// </summary>
            SYNCHRONIZE = 0x00100000,
            EVENT_ALL_ACCESS = 0x1F0003,
            EVENT_MODIFY_STATE = 0x0002,
            MUTEX_ALL_ACCESS = 0x1F0001,
            MUTEX_MODIFY_STATE = 0x0001,
            SEMAPHORE_ALL_ACCESS = 0x001F0003,
            SEMAPHORE_MODIFY_STATE = 0x00000002,
            TIMER_ALL_ACCESS = 0x001F0003,
            TIMER_MODIFY_STATE = 0x00000002,
            TIMER_QUERY_STATE = 0x00000001
        }
    }
}
