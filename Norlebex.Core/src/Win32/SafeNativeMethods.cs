/*
 * Reports whether the current process runs under WOW64 by finding IsWow64Process at run time. It
 * loads kernel32, looks up that export, turns the export's address into a delegate, and calls it
 * with the current process handle. If the library is missing, the export is missing or the call
 * fails, the method returns false.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;

namespace Norlebex.Core.Win32
{
	[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
	public static class SafeNativeMethods
	{
		/// <summary>
		/// Matches the native signature: a process handle goes in, a success BOOL comes back, and
		/// the WOW64 flag comes out.
		/// </summary>
		private delegate bool IsWow64ProcessDelegate([In] IntPtr handle, [Out] out bool isWow64Process);

		public static bool IsWow64Process()
		{
			var moduleHandle = SafeNativeMethodsPrivate.LoadLibrary("kernel32.dll");
			if (moduleHandle != IntPtr.Zero)
			{
				var procAddress = SafeNativeMethodsPrivate.GetProcAddress(moduleHandle, "IsWow64Process");
				if (procAddress != IntPtr.Zero)
				{
					var isWow64ProcessFn = (IsWow64ProcessDelegate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(IsWow64ProcessDelegate));
					using (var currentProcess = Process.GetCurrentProcess())
					{
						bool isWow64Process;
						var success = isWow64ProcessFn(currentProcess.Handle, out isWow64Process);
						if (!success)
						{
							return false;
						}

						// For example, a 32-bit process on 64-bit Windows gets true, while a
						// 64-bit process gets false.
						return isWow64Process;
					}
				}
			}

			return false;
		}

		[SuppressUnmanagedCodeSecurity]
		private static class SafeNativeMethodsPrivate
		{
			[DllImport("kernel32.dll", SetLastError = true, EntryPoint = "LoadLibrary")]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern IntPtr LoadLibrary(String libraryName);

			/// <summary>
			/// procedureName is marshalled as ANSI by default, which is the only form
			/// GetProcAddress accepts.
			/// </summary>
			[DllImport("kernel32.dll", SetLastError = true, EntryPoint = "GetProcAddress")]
			[SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "The methods defined here are all system methods and risk free.")]
			public static extern IntPtr GetProcAddress(IntPtr hwnd, String procedureName);
		}
	}
}
