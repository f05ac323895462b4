/*
 * Finds the monitor to use as a second screen and converts device-pixel rectangles to WPF units.
 * The application's screen is found by climbing from the owner handle past windows with WS_CHILD
 * style. The top-level window's rectangle is read with GetWindowRect and turned into a ScreenInfo.
 * TryGetSecondScreenInfo compares that with the second entry of ScreenInfo.AllScreens.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Norlebex.Core.Presentation.Windows;
using Norlebex.Core.Presentation.Win32;

namespace Norlebex.PhonemeTest.UserInterface.Window.Internal
{
	internal static class SecondScreenHelper
	{
		#region Constants

		private const int GwlStyle = -16;
		private const int WsChild = 0x40000000;

		#endregion

		#region Private methods

		/// <summary>
		/// Maps both corners through the composition target's TransformFromDevice. A visual with no
		/// presentation source has no transform, so the area comes back unchanged. Example: at 144
		/// DPI (scale 1.5), device rectangle 0,0 to 300,150 becomes 0,0 to 200,100.
		/// </summary>
		public static Rect ConvertFromDevicePixels(Visual visual, Rect area)
		{
			var source = PresentationSource.FromVisual(visual);
			if (source != null)
			{
				var transform = source.CompositionTarget.TransformFromDevice;
				var topLeft = transform.Transform(area.TopLeft);
				var bottomRight = source.CompositionTarget.TransformFromDevice.Transform(area.BottomRight);

				return new Rect(topLeft, bottomRight);
			}

			return area;
		}

		/// <summary>
		/// Returns true only when two or more screens exist. Screen 1 is returned unless its bounds
		/// match the application's screen exactly, in which case screen 0 is. With no screens, the
		/// application's own screen is returned; with one, that screen; both cases return false.
		/// </summary>
		public static bool TryGetSecondScreenInfo(IntPtr owner, out ScreenInfo screenInfo)
		{
			var allScreens = ScreenInfo.AllScreens;

			if (allScreens.Length == 0)
			{
				screenInfo = GetApplicationScreenInfo(owner);
				return false;
			}
			else if (allScreens.Length == 1)
			{
				screenInfo = allScreens[0];
				return false;
			}
			else
			{
				var applicationScreenInfo = GetApplicationScreenInfo(owner);

				if (allScreens[1].Bounds.Left == applicationScreenInfo.Bounds.Left &&
					allScreens[1].Bounds.Right == applicationScreenInfo.Bounds.Right &&
					allScreens[1].Bounds.Top == applicationScreenInfo.Bounds.Top &&
					allScreens[1].Bounds.Bottom == applicationScreenInfo.Bounds.Bottom)
				{
					screenInfo = allScreens[0];
					return true;
				}

				screenInfo = allScreens[1];
				return true;
			}
		}

		/// <summary>
		/// Climbs through GetParent while the handle has WS_CHILD style and stops at the first one
		/// without it. If GetParent yields zero, the loop ends and zero is returned.
		/// </summary>
		private static IntPtr GetParentWindow(IntPtr window)
		{
			var hwnd = window;
			while (hwnd != IntPtr.Zero)
			{
				var wndStyles = UnsafeNativeMethods.GetWindowLong(hwnd, GwlStyle);
				if ((wndStyles & WsChild) != WsChild)
				{
					break;
				}

				hwnd = SafeNativeMethods.GetParent(hwnd);
			}
			return hwnd;
		}

		private static ScreenInfo GetApplicationScreenInfo(IntPtr owner)
		{
			var window = GetParentWindow(owner);
			var rect = new NativeMethods.RECT(0, 0, 0, 0);
			SafeNativeMethods.GetWindowRect(window, ref rect);

			return ScreenInfo.FromRectangle(new Rect(rect.left, rect.top, rect.Width, rect.Height));
		}

		#endregion
	}
}
