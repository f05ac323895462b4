/*
 * Rewrites the MINMAXINFO structure sent with WM_GETMINMAXINFO so that a maximized window fits the
 * nearest monitor's work area and cannot be tracked smaller than the window's MinWidth and
 * MinHeight.
 */
using System;
using System.Windows;
using Norlebex.Core.Presentation.Win32;

namespace Norlebex.Core.Presentation.Windows.Internal
{
	internal static class GetMinMaxInfoHelper
	{
		#region Private Constants

		private const int MonitorDefaulttonearest = 0x00000002;

		#endregion

		#region HandleWmGetMinMaxInfo()

		internal static void HandleWmGetMinMaxInfo(this Window window, IntPtr hwnd, IntPtr lParam)
		{
			Guard.ArgumentNotNull(window, "window");

			var mmi =
				(NativeMethods.MINMAXINFO) System.Runtime.InteropServices.Marshal.PtrToStructure(
					lParam, typeof(NativeMethods.MINMAXINFO));

			// Adjust the MaxSize and MaxPosition properties of the MINMAXINFO to fill the work area of the monitor

			IntPtr monitor = SafeNativeMethods.MonitorFromWindow(hwnd, MonitorDefaulttonearest);
			// With no monitor found, the structure is written back unchanged.
			if (monitor != IntPtr.Zero)
			{
				var monitorInfo = new NativeMethods.MONITORINFO();
				SafeNativeMethods.GetMonitorInfo(monitor, monitorInfo);

				NativeMethods.RECT rcWorkArea = monitorInfo.rcWork;
				NativeMethods.RECT rcMonitorArea = monitorInfo.rcMonitor;

				// For example, a monitor spanning 0,0 to 1920,1080 with a work area of 0,0 to
				// 1920,1040 gives a maximum size of 1920x1040 at position 0,0.
				if (rcWorkArea.Width != rcMonitorArea.Width
						|| rcWorkArea.Height != rcMonitorArea.Height)
				{
					mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
					mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
					mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
					mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
				}
				else
				{
					// When the work area equals the monitor, the position offset is folded into
					// the size; a size of 1936 at position -8 becomes 1920 at 0.
					mmi.ptMaxSize.x += 2 * mmi.ptMaxPosition.x;
					mmi.ptMaxSize.y += 2 * mmi.ptMaxPosition.y;
					mmi.ptMaxPosition.x = 0;
					mmi.ptMaxPosition.y = 0;
				}

				// Adjust the minimum tracking size
				mmi.ptMinTrackSize.x = (int) window.MinWidth;
				// The double values are truncated to whole numbers.
				mmi.ptMinTrackSize.y = (int) window.MinHeight;
			}

			// The rewritten structure is copied back into lParam for the system to read.
			System.Runtime.InteropServices.Marshal.StructureToPtr(mmi, lParam, true);
		}

		#endregion
	}
}
