/*
 * Creates and opens named Windows manual-reset events through Kernel32, and returns each native
 * handle inside a ManualResetEvent by replacing its SafeWaitHandle. CreateEvent and TryOpenEvent
 * reject a null name before making any native call. OpenEvent delegates to TryOpenEvent and turns
 * a false result into a Win32Exception, which picks up the last Win32 error because both imports
 * set SetLastError.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Norlebex.Core.Threading
{
	public class InterProcessEventFactory : INamedManualResetEventFactory
	{
		public ManualResetEvent CreateEvent(bool initialState, string name)
		{
			ArgumentNotNull(name, "name");
			var eventHandle = Win32CreateEvent(IntPtr.Zero, true, initialState, name);
			if (eventHandle.IsInvalid)
			{
				throw new Win32Exception();
			}

			// The constructor builds its own unnamed event, and assigning SafeWaitHandle swaps in
			// the named handle, so waits and signals act on the shared named event.
			return new ManualResetEvent(initialState) { SafeWaitHandle = eventHandle };
		}

		public ManualResetEvent OpenEvent(string name)
		{
			ManualResetEvent newEvent;
			if (!TryOpenEvent(name, out newEvent))
			{
				throw new Win32Exception();
			}

			return newEvent;
		}

		public bool TryOpenEvent(string name, out ManualResetEvent manualResetEvent)
		{
			ArgumentNotNull(name, "name");
			// Asks for full event access, which is 0x001F0003, and a handle that child processes
			// do not inherit.
			var eventHandle = Win32OpenEvent((uint)NativeMethods.SyncObjectAccess.EVENT_ALL_ACCESS, false, name);
			if (!eventHandle.IsInvalid)
			{
				manualResetEvent = new ManualResetEvent(false) { SafeWaitHandle = eventHandle };
				return true;
			}
			else
			{
				manualResetEvent = null;
				return false;
			}
		}

		[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "OpenEvent")]
		private static extern SafeWaitHandle Win32OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

		[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "CreateEvent")]
		private static extern SafeWaitHandle Win32CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

		[System.Diagnostics.DebuggerStepThrough]
		private static void ArgumentNotNull<T>(T argumentValue, string argumentName)
			where T : class
		{
			if (argumentValue == null)
			{
				throw new ArgumentNullException(argumentName);
			}
		}
	}
}
