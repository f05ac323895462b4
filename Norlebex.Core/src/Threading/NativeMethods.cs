/*
 * Holds Win32 access-right flags and the SECURITY_ATTRIBUTES and SECURITY_DESCRIPTOR layouts used
 * by native synchronization and security calls.
 */
using System;
using System.Security;

#pragma warning disable 1591

namespace Norlebex.Core.Threading
{
	internal static class NativeMethods
	{
		[Flags]
		public enum SyncObjectAccess : uint
		{
			DELETE = 0x00010000,
			READ_CONTROL = 0x00020000,
			WRITE_DAC = 0x00040000,
			WRITE_OWNER = 0x00080000,
			SYNCHRONIZE = 0x00100000,

			/// <summary>
			/// Each *_ALL_ACCESS value ORs 0x001F0000, which already contains SYNCHRONIZE and the
			/// four standard rights above, with the object-specific bits. For example, events get
			/// 0x001F0003 and mutexes get 0x001F0001.
			/// </summary>
			EVENT_ALL_ACCESS = 0x001F0000 | 0x00100000 | 0x0003,
			EVENT_MODIFY_STATE = 0x0002,

			MUTEX_ALL_ACCESS = 0x001F0000 | 0x00100000 | 0x0001,
			MUTEX_MODIFY_STATE = 0x0001,

			SEMAPHORE_ALL_ACCESS = 0x001F0000 | 0x00100000 | 0x0003,
			SEMAPHORE_MODIFY_STATE = 0x0002,

			TIMER_ALL_ACCESS = 0x001F0000 | 0x00100000 | 0x0003,
			TIMER_MODIFY_STATE = 0x0002,
			TIMER_QUERY_STATE = 0x0001
		}

		/// <summary>
		/// The field order is the native layout, because C# structs marshal sequentially by
		/// default; reordering the fields breaks interop.
		/// </summary>
		public struct SECURITY_ATTRIBUTES
		{
			public int nLength;
			public IntPtr lpSecurityDescriptor;
			public int bInheritHandle;
		}

		public struct SECURITY_DESCRIPTOR
		{
			public byte revision;
			public byte size;
			public Int16 control;
			public IntPtr owner;
			public IntPtr group;
			public IntPtr sacl;
			public IntPtr dacl;
		}
	}
}

#pragma warning restore 1591
