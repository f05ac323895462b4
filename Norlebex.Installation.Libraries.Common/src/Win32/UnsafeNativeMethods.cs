/*
 * Declares kernel32 and advapi32 functions for mutexes and security descriptors in a private
 * nested class. Each is exposed through a public static wrapper with the same signature.
 * SuppressUnmanagedCodeSecurity on the nested class skips the stack walk for unmanaged code
 * permission on each call. Code outside this class reaches these functions only through the
 * wrappers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;

namespace Norlebex.Installation.Libraries.Common.Win32
{
    internal static class UnsafeNativeMethods
    {
        [SuppressUnmanagedCodeSecurity]
        private static class UnsafeNativeMethodsPrivate
        {
            /// <summary>
            /// SetLastError = true makes the marshaller save the Win32 error for
            /// Marshal.GetLastWin32Error to read after the call.
            /// </summary>
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage")]
            [DllImport(ExternalDllNames.Kernel32, SetLastError = true)]
            public static extern IntPtr CreateMutex(
                IntPtr lpMutexAttributes,
                bool bInitialOwner,
                string lpName);

            /// <summary>
            /// Declared without SetLastError, so GetLastWin32Error does not give this call's error.
            /// </summary>
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage")]
            [DllImport(ExternalDllNames.Kernel32)]
            public static extern bool ReleaseMutex(IntPtr hMutex);

            /// <summary>
            /// Returns IntPtr.Zero when no mutex with the name exists or it cannot be opened with
            /// the requested access.
            /// </summary>
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage")]
            [DllImport(ExternalDllNames.Kernel32, SetLastError = true)]
            public static extern IntPtr OpenMutex(
                uint dwDesiredAccess,
                bool bInheritHandle,
                string lpName);

            /// <summary>
            /// Passing daclPresent true with a zero dacl pointer sets a null DACL on the
            /// descriptor.
            /// </summary>
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage")]
            [DllImport(ExternalDllNames.Advapi32, SetLastError = true)]
            public static extern bool SetSecurityDescriptorDacl(
                                    ref NativeMethods.SECURITY_DESCRIPTOR securityDescriptor,
                                    bool daclPresent,
                                    IntPtr dacl,
                                    bool daclDefaulted);

            /// <summary>
            /// Fills the descriptor as an empty absolute descriptor with no owner, group or ACLs;
            /// returns false on failure.
            /// </summary>
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage")]
            [DllImport(ExternalDllNames.Advapi32, SetLastError = true)]
            public static extern bool InitializeSecurityDescriptor(
                out NativeMethods.SECURITY_DESCRIPTOR securityDescriptor,
                uint dwRevision);
        }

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

        public static bool SetSecurityDescriptorDacl(ref NativeMethods.SECURITY_DESCRIPTOR securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted)
        {
            return UnsafeNativeMethodsPrivate.SetSecurityDescriptorDacl(ref securityDescriptor, daclPresent, dacl, daclDefaulted);
        }

        public static bool InitializeSecurityDescriptor(
                out NativeMethods.SECURITY_DESCRIPTOR securityDescriptor,
                uint dwRevision)
        {
            return UnsafeNativeMethodsPrivate.InitializeSecurityDescriptor(out securityDescriptor, dwRevision);
        }
    }
}
