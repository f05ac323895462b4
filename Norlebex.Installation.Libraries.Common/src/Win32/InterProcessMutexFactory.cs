/*
 * Creates or opens a named Win32 mutex through P/Invoke and wraps the handle in a managed Mutex.
 * CreateMutexHandle first tries to open an existing mutex. Only if that fails does it build a
 * security descriptor with a null DACL and call CreateMutex. If creation fails too, it tries one
 * more open. The native buffers are freed in finally on every path.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Norlebex.Installation.Libraries.Common.Win32
{
    internal class InterProcessMutexFactory : INamedMutexFactory
    {
        /// <summary>
        /// Win32 error reported when CreateMutex opens a mutex that already exists.
        /// </summary>
        private const int ERROR_ALREADY_EXISTS = 183;

        /// <summary>
        /// Revision passed to InitializeSecurityDescriptor.
        /// </summary>
        private const UInt32 SdRevisionLevel = 1;

        public Mutex CreateMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            // A Mutex is created and closed only to get an object whose SafeWaitHandle can be
            // replaced; the new SafeWaitHandle owns the native handle and closes it with the
            // Mutex.
            var mutex = new Mutex(false);
            mutex.Close();

            mutex.SafeWaitHandle = new SafeWaitHandle(CreateMutexHandle(initiallyOwned, name, out createdNew), true);
            return mutex;
        }

        private static IntPtr CreateMutexHandle(bool initiallyOwned, string name, out bool createdNew)
        {
            IntPtr securityAttributesPtr = IntPtr.Zero;
            IntPtr securityDescriptorPtr = IntPtr.Zero;

            try
            {
                // If this open succeeds, createdNew stays false, no security data is built and
                // initiallyOwned has no effect.
                var mutexHandle = UnsafeNativeMethods.OpenMutex((UInt32)(NativeMethods.SyncObjectAccess.MUTEX_MODIFY_STATE | NativeMethods.SyncObjectAccess.SYNCHRONIZE), false, name);
                createdNew = false;
                if (mutexHandle == IntPtr.Zero)
                {
                    int lastError;

                    NativeMethods.SECURITY_DESCRIPTOR securityDescriptor;
                    bool success = UnsafeNativeMethods.InitializeSecurityDescriptor(out securityDescriptor, InterProcessMutexFactory.SdRevisionLevel);

                    if (!success)
                    {
                        lastError = Marshal.GetLastWin32Error();
                        throw new MutexCreationException(string.Format(CultureInfo.InvariantCulture, "Failed to initialize security descriptor. Win32 error num: '{0}'", lastError));
                    }

                    // A present but null DACL gives unrestricted access, so processes under other
                    // accounts can open the mutex.
                    success = UnsafeNativeMethods.SetSecurityDescriptorDacl(ref securityDescriptor, true, IntPtr.Zero, false);

                    if (!success)
                    {
                        lastError = Marshal.GetLastWin32Error();
                        throw new MutexCreationException(string.Format(CultureInfo.InvariantCulture, "Failed to set security descriptor DACL. Win32 error num: '{0}'", lastError));
                    }

                    NativeMethods.SECURITY_ATTRIBUTES securityAttributes = new NativeMethods.SECURITY_ATTRIBUTES();
                    securityAttributes.nLength = Marshal.SizeOf(securityAttributes);
                    // Lets child processes inherit the handle.
                    securityAttributes.bInheritHandle = 1;

                    // Both structures go into unmanaged memory because CreateMutex takes a pointer
                    // to SECURITY_ATTRIBUTES, which points to the descriptor copy; both must stay
                    // allocated until the call returns.
                    securityDescriptorPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(securityDescriptor));
                    Marshal.StructureToPtr(securityDescriptor, securityDescriptorPtr, false);

                    securityAttributes.lpSecurityDescriptor = securityDescriptorPtr;

                    securityAttributesPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(securityAttributes));
                    Marshal.StructureToPtr(securityAttributes, securityAttributesPtr, false);

                    mutexHandle = UnsafeNativeMethods.CreateMutex(securityAttributesPtr, initiallyOwned, name);
                    // Read right after the call so nothing overwrites it; a valid handle with
                    // ERROR_ALREADY_EXISTS means another process created the mutex after the first
                    // open failed.
                    lastError = Marshal.GetLastWin32Error();
                    createdNew = mutexHandle != IntPtr.Zero && lastError != InterProcessMutexFactory.ERROR_ALREADY_EXISTS;

                    if (mutexHandle == IntPtr.Zero)
                    {
                        // If creation failed, one more open is tried before an exception is
                        // thrown.
                        mutexHandle = UnsafeNativeMethods.OpenMutex((UInt32)(NativeMethods.SyncObjectAccess.MUTEX_MODIFY_STATE | NativeMethods.SyncObjectAccess.SYNCHRONIZE), false, name);
                        createdNew = false;

                        if (mutexHandle == IntPtr.Zero)
                        {
                            lastError = Marshal.GetLastWin32Error();
                            throw new MutexCreationException(string.Format(CultureInfo.InvariantCulture, "Unable to create or open mutex. Win32 error num: '{0}'", lastError));
                        }
                    }
                }

                return mutexHandle;
            }
            finally
            {
                if (securityAttributesPtr != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(securityAttributesPtr);
                }

                if (securityDescriptorPtr != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(securityDescriptorPtr);
                }
            }
        }
    }
}
