/*
 * Exposes Kernel32 mutex calls and Advapi32 security-descriptor calls as internal static wrappers.
 * Each wrapper passes its arguments unchanged to a private nested class of P/Invoke declarations.
 * That nested class carries SuppressUnmanagedCodeSecurity, which skips the runtime's stack-walk
 * check for unmanaged-code permission. Handles are passed as raw IntPtr values rather than
 * SafeHandles, so nothing here closes them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace Norlebex.Core.Threading
{
	internal static class UnsafeNativeMethods
	{
		[SuppressUnmanagedCodeSecurity]
		private static class UnsafeNativeMethodsPrivate
		{
			/// <summary>
			/// With no CharSet set, the ANSI export is bound, and lpName is marshalled as an ANSI
			/// string to match it.
			/// </summary>
			[DllImport("kernel32.dll", SetLastError = true, EntryPoint = "CreateMutex")]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, [MarshalAs(UnmanagedType.LPStr)] string lpName);

			/// <summary>
			/// This import has no SetLastError, so the runtime keeps no error code for it and only
			/// the bool result reports failure.
			/// </summary>
			[DllImport("kernel32.dll", EntryPoint = "ReleaseMutex")]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern bool ReleaseMutex(IntPtr hMutex);

			[DllImport("kernel32.dll", SetLastError = true, EntryPoint = "OpenMutex")]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, [MarshalAs(UnmanagedType.LPStr)] string lpName);

			/// <summary>
			/// The descriptor is passed by ref so native code edits the caller's struct in place.
			/// </summary>
			[DllImport("advapi32.dll", EntryPoint = "SetSecurityDescriptorDacl", SetLastError = true)]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern bool SetSecurityDescriptorDacl(ref NativeMethods.SECURITY_DESCRIPTOR securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted);

			/// <summary>
			/// The out parameter lets native code fill in a fresh descriptor, so the caller does
			/// not need to set it up first.
			/// </summary>
			[DllImport("advapi32.dll", EntryPoint = "InitializeSecurityDescriptor", SetLastError = true)]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern bool InitializeSecurityDescriptor(out NativeMethods.SECURITY_DESCRIPTOR securityDescriptor, uint dwRevision);
		}

		/// <summary>
		/// Returns zero on failure; the error code can then be read with Marshal.GetLastWin32Error
		/// because the import sets SetLastError.
		/// </summary>
		public static IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName)
		{
			return UnsafeNativeMethodsPrivate.CreateMutex(lpMutexAttributes, bInitialOwner, lpName);
		}

		public static bool ReleaseMutex(IntPtr hMutex)
		{
			return UnsafeNativeMethodsPrivate.ReleaseMutex(hMutex);
		}

		/// <summary>
		/// dwDesiredAccess takes NativeMethods.SyncObjectAccess values cast to uint, such as
		/// MUTEX_ALL_ACCESS, which is 0x001F0001; a zero result means the open failed.
		/// </summary>
		public static IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, string lpName)
		{
			return UnsafeNativeMethodsPrivate.OpenMutex(dwDesiredAccess, bInheritHandle, lpName);
		}

		public static bool SetSecurityDescriptorDacl(ref NativeMethods.SECURITY_DESCRIPTOR securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted)
		{
			return UnsafeNativeMethodsPrivate.SetSecurityDescriptorDacl(ref securityDescriptor, daclPresent, dacl, daclDefaulted);
		}

		public static bool InitializeSecurityDescriptor(out NativeMethods.SECURITY_DESCRIPTOR securityDescriptor, uint dwRevision)
		{
			return UnsafeNativeMethodsPrivate.InitializeSecurityDescriptor(out securityDescriptor, dwRevision);
		}
	}
}
