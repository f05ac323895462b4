/*
 * Static wrappers that forward to P/Invoke declarations in kernel32 and advapi32 for named mutexes
 * and security descriptors. The extern declarations stay private to the nested class, and other
 * code calls only these wrappers.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using SECURITY_DESCRIPTOR = Norlebex.Chinook.Installation.Common.Win32.NativeMethods.SECURITY_DESCRIPTOR;

namespace Norlebex.Chinook.Installation.Common.Win32
{
    internal static class UnsafeNativeMethods
    {
        public static IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName)
        {
            return UnsafeNativeMethodsPrivate.CreateMutex(lpMutexAttributes, bInitialOwner, lpName);
        }

        public static bool ReleaseMutex(IntPtr hMutex)
        {
            return UnsafeNativeMethodsPrivate.ReleaseMutex(hMutex);
        }

        public static IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            return UnsafeNativeMethodsPrivate.OpenMutex(dwDesiredAccess, bInheritHandle, lpName);
        }

        public static bool SetSecurityDescriptorDacl(ref SECURITY_DESCRIPTOR securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted)
        {
            return UnsafeNativeMethodsPrivate.SetSecurityDescriptorDacl(ref securityDescriptor, daclPresent, dacl, daclDefaulted);
        }

        public static bool InitializeSecurityDescriptor(out SECURITY_DESCRIPTOR securityDescriptor, uint dwRevision)
        {
            return UnsafeNativeMethodsPrivate.InitializeSecurityDescriptor(out securityDescriptor, dwRevision);
        }

        /// <summary>
        /// SuppressUnmanagedCodeSecurity removes the runtime's stack-walk permission check on each
        /// call to these unmanaged functions.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class UnsafeNativeMethodsPrivate
        {
            /// <summary>
            /// SetLastError makes Marshal.GetLastWin32Error return this call's error. The string
            /// parameter uses the default ANSI marshaling, so the runtime binds to CreateMutexA.
            /// </summary>
            [DllImport(ExternalDllNames.Kernel32, EntryPoint = "CreateMutex", SetLastError = true)]
            public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);


            /// <summary>
            /// Declared without SetLastError, so only the bool result tells whether the release
            /// worked.
            /// </summary>
            [DllImport(ExternalDllNames.Kernel32, EntryPoint = "ReleaseMutex")]
            public static extern bool ReleaseMutex(IntPtr hMutex);


            /// <summary>
            /// Returns zero when no mutex has this name or it cannot be opened with the requested
            /// rights.
            /// </summary>
            [DllImport(ExternalDllNames.Kernel32, EntryPoint = "OpenMutex", SetLastError = true)]
            public static extern IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, string lpName);


            /// <summary>
            /// The descriptor is passed by ref, so the DACL settings written by Windows come back
            /// into the managed structure.
            /// </summary>
            [DllImport(ExternalDllNames.Advapi32, EntryPoint = "SetSecurityDescriptorDacl", SetLastError = true)]
            public static extern bool SetSecurityDescriptorDacl(ref SECURITY_DESCRIPTOR securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted);


            /// <summary>
            /// Fills a fresh descriptor structure that has no DACL yet; the revision argument must
            /// match the descriptor format Windows expects.
            /// </summary>
            [DllImport(ExternalDllNames.Advapi32, EntryPoint = "InitializeSecurityDescriptor", SetLastError = true)]
            public static extern bool InitializeSecurityDescriptor(out SECURITY_DESCRIPTOR securityDescriptor, uint dwRevision);
        }
    }
}
