using System;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace Norlebex.Core.Threading
{
	internal class InterProcessMutexFactory : INamedMutexFactory
	{
		private const int ERROR_ALREADY_EXISTS = 183;

		private const uint SdRevisionLevel = 1;

		private const uint MutexModifyState = 0x0001;

		private const uint Synchronize = 0x00100000;

		/// <summary>
		/// A placeholder Mutex is created and its own handle is closed, then the native handle is
		/// attached. The ownsHandle flag makes closing the Mutex close it.
		/// </summary>
		public Mutex CeateMutex(bool initiallyOwned, string name, out bool createdNew)
		{
			var mutex = new Mutex(false);
			mutex.Close();
			mutex.SafeWaitHandle = new SafeWaitHandle(CreateMutexHandle(initiallyOwned, name, out createdNew), true);
			return mutex;
		}

		private static IntPtr CreateMutexHandle(bool initiallyOwned, string name, out bool createdNew)
		{
			IntPtr securityAttrPtr = IntPtr.Zero;
			IntPtr secDescrPtr = IntPtr.Zero;

			try
			{
				// An existing mutex is opened with synchronize and modify-state access. In that case
				// initiallyOwned is ignored and createdNew stays false.
				IntPtr mutexHandle = UnsafeNativeMethods.OpenMutex(Synchronize | MutexModifyState, false, name);

				createdNew = false;

				if (mutexHandle == IntPtr.Zero)
				{
					// Initialize the security descriptor.
					NativeMethods.SECURITY_DESCRIPTOR secDesc;
					// SdRevisionLevel is the only revision InitializeSecurityDescriptor accepts.
					bool success = UnsafeNativeMethods.InitializeSecurityDescriptor(out secDesc, SdRevisionLevel);
					if (!success)
					{
						int lastError = Marshal.GetLastWin32Error();
						throw new MutexCreationException(Format.Invariant("Failed to initialize security descriptor. Win32 error num: '{0}'", lastError));
					}

					// Add a NULL DACL to the security descriptor.
					success = UnsafeNativeMethods.SetSecurityDescriptorDacl(ref secDesc, true, IntPtr.Zero, false);
					if (!success)
					{
						int lastError = Marshal.GetLastWin32Error();
						throw new MutexCreationException(Format.Invariant("Failed to set security descriptor DACL. Win32 error num: '{0}'", lastError));
					}

					// Initialize a security attributes structure.
					NativeMethods.SECURITY_ATTRIBUTES securityAttr = new NativeMethods.SECURITY_ATTRIBUTES();
					// Win32 requires nLength to be the marshalled size of the structure.
					securityAttr.nLength = Marshal.SizeOf(securityAttr);

					// Set the security attributes structure's bInheritHandle member to TRUE.
					securityAttr.bInheritHandle = 1;

					// Use the security descriptor to initialize the security attributes structure's lpSecurityDescriptor member.
					secDescrPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(secDesc));
					// The descriptor and attributes are copied into unmanaged memory that is
					// needed only during the CreateMutex call; the finally block frees both.
					Marshal.StructureToPtr(secDesc, secDescrPtr, false);
					securityAttr.lpSecurityDescriptor = secDescrPtr;

					securityAttrPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(securityAttr));
					Marshal.StructureToPtr(securityAttr, securityAttrPtr, false);

					// Create a Win32 mutex with a security descriptor that has a NULL DACL, so that any process can synchronize on it.
					// Note that we use CreateMutex instead of OpenMutex because we want to create mutex if it doesn’t exist.
					mutexHandle = UnsafeNativeMethods.CreateMutex(securityAttrPtr, initiallyOwned, name);
					// The last error must be read right after CreateMutex, before any other call
					// can overwrite it.
					int error = Marshal.GetLastWin32Error();
					// ERROR_ALREADY_EXISTS means another process created the name after the
					// OpenMutex above. The handle is then valid, but initial ownership was not
					// granted.
					createdNew = mutexHandle != IntPtr.Zero && error != ERROR_ALREADY_EXISTS;
					if (mutexHandle == IntPtr.Zero)
					{
						// If creation failed, for example because the name exists but cannot be
						// created with these attributes, one more open is tried before giving up.
						mutexHandle = UnsafeNativeMethods.OpenMutex(Synchronize | MutexModifyState, false, name);
						createdNew = false;
						if (mutexHandle == IntPtr.Zero)
						{
							error = Marshal.GetLastWin32Error();
							throw new MutexCreationException(Format.Invariant("Unable to create or open mutex. Win32 error num: '{0}'", error));
						}
					}
				}

				return mutexHandle;
			}
			finally
			{
				if (securityAttrPtr != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(securityAttrPtr);
				}
				if (secDescrPtr != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(secDescrPtr);
				}
			}
		}
	}
}
