/*
 * Provides string constants naming the kernel32 and advapi32 system libraries.
 */
using System;

namespace Norlebex.Core.Win32
{
	public static class ExternalDllNames
	{
		public const String Kernel32 = "kernel32.dll";
		public const String Advapi32 = "advapi32.dll";
	}
}
