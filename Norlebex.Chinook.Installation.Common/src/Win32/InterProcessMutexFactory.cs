/*
 * Creates or opens a named Win32 mutex that other processes and users can open, and hands it back
 * as a .NET Mutex. CreateMutexHandle first tries to open an existing mutex. Otherwise it builds a
 * security descriptor with a null DACL, copies it into unmanaged memory, and calls CreateMutex. It
 * handles the race in which another process creates the same name in between, and frees all
 * unmanaged buffers whatever happens.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using SECURITY_ATTRIBUTES = Norlebex.Chinook.Installation.Common.Win32.NativeMethods.SECURITY_ATTRIBUTES;
using SECURITY_DESCRIPTOR = Norlebex.Chinook.Installation.Common.Win32.NativeMethods.SECURITY_DESCRIPTOR;

namespace Norlebex.Chinook.Installation.Common.Win32
{
    internal class InterProcessMutexFactory : INamedMutexFactory
    {
        /// <summary>
        /// These are Win32 values: the last-error code CreateMutex leaves when the name already
        /// exists, two access rights, and the security descriptor revision.
        /// </summary>
        private const int ERROR_ALREADY_EXISTS = 183;
        private const uint MUTEX_MODIFY_STATE = 1;
        private const uint SYNCHRONIZE = 0x00100000;
        private const uint SdRevisionLevel = 1;

        public Mutex CreateMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            // A throwaway unnamed mutex is created and closed, then given the native handle inside
            // a SafeWaitHandle that owns it, so closing the returned Mutex closes the native
            // handle.
            var mutex = new Mutex(false);
            mutex.Close();
            mutex.SafeWaitHandle = new SafeWaitHandle(CreateMutexHandle(initiallyOwned, name, out createdNew), true);

            return mutex;
        }

        private static IntPtr CreateMutexHandle(bool initiallyOwned, string name, out bool createdNew)
        {
            var securityAttributesPtr = IntPtr.Zero;
            var securityDescriptorPtr = IntPtr.Zero;

            try
            {
                // If a mutex with this name already exists, it is simply opened, and no security
                // setup or ownership request happens.
                var handle = UnsafeNativeMethods.OpenMutex(SYNCHRONIZE | MUTEX_MODIFY_STATE, false, name);
                createdNew = false;

                if (handle == IntPtr.Zero)
                {
                    int result;
                    SECURITY_DESCRIPTOR securityDescriptor;
                    var dacSucceeded = UnsafeNativeMethods.InitializeSecurityDescriptor(out securityDescriptor, SdRevisionLevel);
                    if (!dacSucceeded)
                    {
                        result = Marshal.GetLastWin32Error();
                        throw new MutexCreationException(String.Format(CultureInfo.InvariantCulture, "Failed to initialize security descriptor. Win32 error num: '{0}'", result));
                    }

                    // Marks the DACL as present but null, which Windows treats as granting all
                    // access to everyone, so processes in other sessions or accounts can open the
                    // mutex.
                    dacSucceeded = UnsafeNativeMethods.SetSecurityDescriptorDacl(ref securityDescriptor, true, IntPtr.Zero, false);
                    if (!dacSucceeded)
                    {
                        result = Marshal.GetLastWin32Error();
                        throw new MutexCreationException(String.Format(CultureInfo.InvariantCulture, "Failed to set security descriptor DACL. Win32 error num: '{0}'", result));
                    }

                    var securityAttributes = new SECURITY_ATTRIBUTES();
                    securityAttributes.nLength = Marshal.SizeOf(securityAttributes);
                    // The mutex handle may be inherited by child processes.
                    securityAttributes.bInheritHandle = 1;

                    // CreateMutex takes a pointer, so both structures are copied into unmanaged
                    // memory. The attributes point into the descriptor buffer, so both must live
                    // until CreateMutex returns; the finally block frees them afterwards.
                    securityDescriptorPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(securityDescriptor));
                    Marshal.StructureToPtr(securityDescriptor, securityDescriptorPtr, false);
                    securityAttributes.lpSecurityDescriptor = securityDescriptorPtr;

                    securityAttributesPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(securityAttributes));
                    Marshal.StructureToPtr(securityAttributes, securityAttributesPtr, false);

                    handle = UnsafeNativeMethods.CreateMutex(securityAttributesPtr, initiallyOwned, name);
                    // The error is read at once, because another process may create the name
                    // between OpenMutex and CreateMutex. CreateMutex then returns a handle to that
                    // mutex with ERROR_ALREADY_EXISTS, and this call must not report it as new.
                    result = Marshal.GetLastWin32Error();
                    createdNew = handle != IntPtr.Zero && result != ERROR_ALREADY_EXISTS;

                    if (handle == IntPtr.Zero)
                    {
                        // Creation failed, so the mutex is opened as a last try; if that also
                        // fails, the error code goes into the exception.
                        handle = UnsafeNativeMethods.OpenMutex(SYNCHRONIZE | MUTEX_MODIFY_STATE, false, name);
                        createdNew = false;
                        if (handle == IntPtr.Zero)
                        {
                            result = Marshal.GetLastWin32Error();
                            throw new MutexCreationException(String.Format(CultureInfo.InvariantCulture, "Unable to create or open mutex. Win32 error num: '{0}'", result));
                        }
                    }
                }

                return handle;
            }
            finally
            {
                // Runs on both the return and the throw paths, so the unmanaged copies are freed
                // exactly once.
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
