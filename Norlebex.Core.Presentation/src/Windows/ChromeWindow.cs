/*
 * Gives a WPF window a custom chrome: elements inside it that carry the attached UseAsTitlebar or
 * ResizeDirection properties are wired to mouse handlers. Those handlers raise routed commands or
 * a bubbling ResizeRequested event, which this window's own bindings catch and turn into drag,
 * maximize, restore, system-menu or Win32 size actions. Once the HWND exists
 * (OnSourceInitialized), a message hook is added that hands WM_GETMINMAXINFO to
 * GetMinMaxInfoHelper, and the window style bits are changed. The hook is removed again on
 * Unloaded. The cached handle, the hook flag and the saved SizeToContent are the per-window state
 * these paths share.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Norlebex.Core.Presentation.Win32;
using Norlebex.Core.Presentation.Windows.Internal;

namespace Norlebex.Core.Presentation.Windows
{
	/// <summary>
	/// Represents a window with a custom, snap-capable chrome.
	/// </summary>
	public class ChromeWindow : Window
	{
		private const uint WM_SYSCOMMAND = 0x112;
		private const int WM_GETMINMAXINFO = 0x24;
		private const int GWL_STYLE = -16;
		private const int WS_SYSMENU = 0x80000; //524288
		private const int WS_MINIMIZEBOX = 0x20000; //131072
		private const int WS_MAXIMIZEBOX = 0x10000; //65536
		private const uint TPM_RETURNCMD = 0x0100;
		private const uint TPM_LEFTBUTTON = 0x0000;

		private static readonly RoutedEvent ResizeRequestedEvent = EventManager.RegisterRoutedEvent(
			"ResizeRequested", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ChromeWindow));

		private IntPtr _cachedHandle = IntPtr.Zero;
		private bool _hookRegistered;
		private SizeToContent? _savedSizeToContent;

		/// <summary>
		/// Default initializes a ChromeWindow.
		/// </summary>
		public ChromeWindow()
		{
			// The framework's own ResizeMode is fixed at NoResize; whether this chrome may resize
			// or toggle maximize is read from WindowResizeMode through IsResizeAllowed instead.
			ResizeMode = ResizeMode.NoResize;

			// The static mouse handlers only raise events and execute commands from the child
			// element, so these window-level handlers and bindings are what act on them as the
			// event or command routes up to the window.
			AddHandler(ResizeRequestedEvent, new RoutedEventHandler(OnResizeRequested));
			CommandBindings.Add(new CommandBinding(CloseCommand, Close));
			CommandBindings.Add(new CommandBinding(MinimizeCommand, Minimize));
			CommandBindings.Add(new CommandBinding(MaximizeOrRestoreCommand, MaximizeOrRestore));
			CommandBindings.Add(new CommandBinding(ShowSystemMenuCommand, ShowSystemMenu));

			CommandBindings.Add(new CommandBinding(DragWindowCommand, DragWindow));
			CommandBindings.Add(new CommandBinding(RestoreDragWindowCommand, RestoreDragWindow));

			// Unhooking the window procedure happens here, and the handler removes itself so that
			// it runs only once.
			Unloaded += OnUnloaded;
		}

		/// <summary>
		/// Represents the window's resize mode.
		/// </summary>
		public ResizeMode WindowResizeMode
		{
			get { return (ResizeMode) GetValue(WindowResizeModeProperty); }
			set { SetValue(WindowResizeModeProperty, value); }
		}

		#region ResizeDirection

		/// <summary>
		/// Gets/sets the ResizeDirection to apply to elements during resizing.
		/// </summary>
		public static ResizeDirection? GetResizeDirection(DependencyObject target)
		{
			return (ResizeDirection?) target.GetValue(ResizeDirectionProperty);
		}

		/// <summary>
		/// Gets/sets the ResizeDirection to apply to elements during resizing.
		/// </summary>
		public static void SetResizeDirection(DependencyObject target, ResizeDirection? value)
		{
			target.SetValue(ResizeDirectionProperty, value);
		}

		/// <summary>
		/// Identifies the attached ResizeDirectionProperty dependency property.
		/// </summary>
		public static readonly DependencyProperty ResizeDirectionProperty =
			DependencyProperty.RegisterAttached("ResizeDirection", typeof(ResizeDirection?), typeof(ChromeWindow),
				new FrameworkPropertyMetadata(null, OnResizeDirectionChanged));

		/// <summary>
		/// Runs for any element the attached property is set on, not only resize handles.
		/// Non-UIElements are ignored.
		/// </summary>
		private static void OnResizeDirectionChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var element = sender as UIElement;
			if (element == null)
			{
				return;
			}

			// Detaching before attaching means a change from one direction to another leaves
			// exactly one subscription, and clearing the value to null removes it.
			if (args.OldValue != null)
			{
				element.MouseLeftButtonDown -= OnResizeHandleMouseLeftButtonDown;
			}

			if (args.NewValue != null)
			{
				element.MouseLeftButtonDown += OnResizeHandleMouseLeftButtonDown;
			}
		}

		private static void OnResizeHandleMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var source = sender as UIElement;
			if (source != null)
			{
				// The bubbling ResizeRequested event carries the handle element as its source, so
				// the window can read that element's direction. Marking the mouse event handled
				// stops it from reaching ancestors such as a title-bar element.
				source.RaiseEvent(new RoutedEventArgs(ResizeRequestedEvent, source));
				e.Handled = true;
			}
		}

		private void OnResizeRequested(object sender, RoutedEventArgs args)
		{
			// Resizing is only started from the Normal state and only when WindowResizeMode is
			// CanResize or CanResizeWithGrip.
			if (WindowState != WindowState.Normal || !IsResizeAllowed())
			{
				return;
			}

			var origin = args.OriginalSource as UIElement;
			if (origin == null)
			{
				return;
			}

			ResizeDirection? resizeDirection = GetResizeDirection(origin);
			if (resizeDirection != null)
			{
				ResizeWindow(resizeDirection.Value);
				args.Handled = true;
			}
		}

		private void ResizeWindow(ResizeDirection resizeDirection)
		{
			IntPtr hWnd = GetWindowHandle();
			// The enum value is added to 0xF000 to form the system command sent as WM_SYSCOMMAND,
			// so ResizeDirection's numeric values must line up with those offsets; a direction of
			// 3, for example, sends 0xF003.
			uint direction = 0xF000 + (uint) resizeDirection;
			hWnd.SendMessage(WM_SYSCOMMAND, (IntPtr) direction, IntPtr.Zero);
		}

		#endregion

		#region WindowProc

		/// <summary>
		/// Raise the SourceInitialized event.
		/// </summary>
		/// <param name="e">Arguments of the event being raised.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The HWND first exists here, so hooking and style changes cannot be done earlier, for
			// example in the constructor.
			RegisterMessageLoopHook();

			base.OnSourceInitialized(e);
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			TryUnRegisterMessageLoopHook();

			Unloaded -= OnUnloaded;
		}

		private void RegisterMessageLoopHook()
		{
			IntPtr windowHandle = GetWindowHandle();
			if (windowHandle == IntPtr.Zero)
			{
				return;
			}

			var windowSource = HwndSource.FromHwnd(windowHandle);

			// If no HwndSource is found, _hookRegistered stays false, so the later unhook does
			// nothing, yet the style bits below are still applied.
			if (windowSource != null)
			{
				windowSource.AddHook(WindowProc);
				_hookRegistered = true;
			}

			UpdateWindowStyles(windowHandle);
		}

		private void TryUnRegisterMessageLoopHook()
		{
			// The flag guards against removing a hook that was never added.
			if (_hookRegistered)
			{
				IntPtr windowHandle = GetWindowHandle();
				if (windowHandle == IntPtr.Zero)
				{
					return;
				}

				var windowSource = HwndSource.FromHwnd(windowHandle);

				if (windowSource != null)
				{
					windowSource.RemoveHook(WindowProc);
					_hookRegistered = false;
				}
			}
		}

		/// <summary>
		/// Provides the main window procedure for a ChromeWindow.
		/// </summary>
		/// <param name="hwnd">The HWND.</param>
		/// <param name="msg">The message ID.</param>
		/// <param name="wParam">The message's wParam value.</param>
		/// <param name="lParam">The message's lParam value.</param>
		/// <param name="handled">Set to true to indicate that this message was handled and should not be passed to DefWindowProc.</param>
		/// <returns>The appropriate return value depends on the message being processed.</returns>
		protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			// Only WM_GETMINMAXINFO is acted on, and zero is returned for every message. A
			// subclass override that does not call this base loses the maximize-size adjustment.
			switch (msg)
			{
				case WM_GETMINMAXINFO:
					GetMinMaxInfoHelper.HandleWmGetMinMaxInfo(this, hwnd, lParam);
					// Leaving handled false lets default processing continue with the MINMAXINFO
					// the helper just rewrote in place.
					handled = false;
					break;
			}

			return IntPtr.Zero;
		}

		private static void UpdateWindowStyles(IntPtr windowHandle)
		{
			int oldStyle = UnsafeNativeMethods.GetWindowLong(windowHandle, GWL_STYLE);
			// The minimize and maximize box bits are always set and the system-menu bit cleared.
			// For example, a style with 0x80000 set and 0x30000 clear ends with 0x80000 clear and
			// 0x30000 set.
			int newStyle = oldStyle | WS_MINIMIZEBOX | WS_MAXIMIZEBOX;
			newStyle = newStyle & ~(WS_SYSMENU);

			UnsafeNativeMethods.SetWindowLong(windowHandle, GWL_STYLE, newStyle);
		}

		#endregion

		#region WindowCommands

		/// <summary>
		/// Represents that close command.
		/// </summary>
		public static readonly RoutedCommand CloseCommand = new RoutedCommand("Close", typeof(ChromeWindow));

		/// <summary>
		/// Represents the minimize command.
		/// </summary>
		public static readonly RoutedCommand MinimizeCommand = new RoutedCommand("Minimize", typeof(ChromeWindow));

		/// <summary>
		/// Represents the maximize/restore command.
		/// </summary>
		public static readonly RoutedCommand MaximizeOrRestoreCommand =
			new RoutedCommand("MaximizeOrRestore", typeof(ChromeWindow));

		/// <summary>
		/// Represents the command to show the window's system menu.
		/// </summary>
		public static readonly RoutedCommand ShowSystemMenuCommand =
			new RoutedCommand("ShowSystemMenu", typeof(ChromeWindow));

		/// <summary>
		/// Represents the window's resize mode.
		/// </summary>
		public static readonly DependencyProperty WindowResizeModeProperty =
			DependencyProperty.Register(
				"WindowResizeMode", typeof(ResizeMode), typeof(ChromeWindow),
				new FrameworkPropertyMetadata(ResizeMode.CanResize));

		private void Close(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		private void Minimize(object sender, ExecutedRoutedEventArgs e)
		{
			WindowState = WindowState.Minimized;
		}

		private void MaximizeOrRestore(object sender, ExecutedRoutedEventArgs e)
		{
			// Minimize and Close are not gated, but maximize and restore are refused when resizing
			// is not allowed.
			if (!IsResizeAllowed())
			{
				return;
			}

			WindowState old = WindowState;
			// Any state other than Maximized, including Minimized, toggles to Maximized.
			WindowState newWindowState = (old == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;

			if (newWindowState == WindowState.Maximized)
			{
				// SizeToContent is set to Manual before the state change and kept in
				// _savedSizeToContent while maximized. It is put back only after a restore, and
				// the field is then cleared so that a second restore does not reapply it.
				_savedSizeToContent = SizeToContent;
				SizeToContent = SizeToContent.Manual;
			}

			WindowState = newWindowState;

			if (newWindowState != WindowState.Maximized && _savedSizeToContent != null)
			{
				SizeToContent = _savedSizeToContent.Value;
				_savedSizeToContent = null;
			}
		}

		private void ShowSystemMenu(object sender, ExecutedRoutedEventArgs e)
		{
			IntPtr hWnd = GetWindowHandle();
			if (hWnd == IntPtr.Zero)
			{
				return;
			}

			// The parameter must be a Point in screen coordinates, as OnTitleBarMouseRightButtonUp
			// supplies. Anything else shows no menu.
			if (!(e.Parameter is Point))
			{
				return;
			}

			var point = (Point) e.Parameter;

			// GetSystemMenu resets the SystemMenu property so call it to reset everything
			UnsafeNativeMethods.GetSystemMenu(hWnd, true);
			IntPtr systemMenu = UnsafeNativeMethods.GetSystemMenu(hWnd, false);

			// With TPM_RETURNCMD the chosen command id is returned rather than sent, and 0 means
			// the menu was dismissed. The point's coordinates are truncated to whole pixels.
			uint result = UnsafeNativeMethods.TrackPopupMenuEx(
				systemMenu, TPM_RETURNCMD, (int) point.X, (int) point.Y, hWnd, IntPtr.Zero);

			if (result != 0)
			{
				// The chosen id is posted as WM_SYSCOMMAND so the window performs the menu action
				// itself.
				hWnd.PostMessage(WM_SYSCOMMAND, (IntPtr) result, IntPtr.Zero);
			}
		}

		#endregion

		#region TitlebarHelpers

		/// <summary>
		/// Identifies the attached UseAsTitlebarProperty dependency property.
		/// </summary>
		public static readonly DependencyProperty UseAsTitlebarProperty =
			DependencyProperty.RegisterAttached(
				"UseAsTitlebar", typeof(bool), typeof(ChromeWindow),
				new FrameworkPropertyMetadata(false, OnUseAsTitlebarChanged));

		/// <summary>
		/// Gets/sets whether or not an element is used for dragging a window.
		/// </summary>
		public static bool GetUseAsTitlebar(DependencyObject target)
		{
			return (bool) target.GetValue(UseAsTitlebarProperty);
		}

		/// <summary>
		/// Gets/sets whether or not an element is used for dragging a window.
		/// </summary>
		public static void SetUseAsTitlebar(DependencyObject target, bool value)
		{
			target.SetValue(UseAsTitlebarProperty, value);
		}

		private static void OnUseAsTitlebarChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var source = sender as UIElement;
			if (source == null)
			{
				return;
			}

			// Handlers are only attached for true and detached for a previous true, so toggling
			// the value never stacks subscriptions.
			if ((args.OldValue != null) && (bool) args.OldValue)
			{
				source.MouseRightButtonUp -= OnTitleBarMouseRightButtonUp;
				source.MouseLeftButtonDown -= OnTitleBarMouseLeftButtonDown;
				source.MouseLeftButtonUp -= OnTitleBarPreviewMouseLeftButtonUp;
				source.PreviewMouseMove -= OnTitleBarMouseMove;
			}

			if ((args.NewValue != null) && (bool) args.NewValue)
			{
				source.MouseRightButtonUp += OnTitleBarMouseRightButtonUp;
				source.MouseLeftButtonDown += OnTitleBarMouseLeftButtonDown;
				source.MouseLeftButtonUp += OnTitleBarPreviewMouseLeftButtonUp;
				source.PreviewMouseMove += OnTitleBarMouseMove;
			}
		}

		private static void OnTitleBarMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			var element = sender as UIElement;
			if (element == null)
			{
				return;
			}

			if (e.ClickCount == 1)
			{
				// The click position is converted to screen coordinates because TrackPopupMenuEx
				// expects them.
				Point point = element.PointToScreen(e.GetPosition(element));
				ShowSystemMenuCommand.Execute(point, element);
			}
		}

		/// <summary>
		/// Per-element flag that is set on a single left click and cleared on button-up or on the
		/// first mouse move afterwards.
		/// </summary>
		private static readonly DependencyProperty DragRunningProperty = DependencyProperty.RegisterAttached(
			"DragRunning", typeof(bool), typeof(ChromeWindow), new FrameworkPropertyMetadata(false));

		private static void OnTitleBarMouseMove(object sender, MouseEventArgs e)
		{
			var eventSrc = sender as UIElement;
			if (eventSrc == null)
			{
				return;
			}
			bool dragging = (bool) eventSrc.GetValue(DragRunningProperty);

			if (dragging && EnvironmentHelper.IsVistaOrHigher)
			{
				// Not using a real flag as otherwise WM_NCLBUTTON_UP/"normal" double click on titlebar stops working.
				eventSrc.ClearValue(DragRunningProperty);

				// A move with the flag set and the button still down means a drag began on the
				// title bar; RestoreDragWindow acts on it only when the window is maximized.
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					RestoreDragWindowCommand.Execute(null, eventSrc);
				}
			}
		}

		private static void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var element = sender as UIElement;
			if (element == null)
			{
				return;
			}

			// A single click starts a drag, which DragWindow performs only in the Normal state;
			// when maximized, the flag it sets lets the next move restore the window and drag it
			// instead. A double click toggles maximize.
			if (e.ClickCount == 1)
			{
				element.SetValue(DragRunningProperty, true);
				DragWindowCommand.Execute(null, element);
			}
			else if (e.ClickCount == 2)
			{
				MaximizeOrRestoreCommand.Execute(null, element);
			}
		}

		private static void OnTitleBarPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var element = sender as UIElement;
			if (element == null)
			{
				return;
			}

			element.ClearValue(DragRunningProperty);
		}

		private static readonly RoutedCommand DragWindowCommand = new RoutedCommand("DragWindow", typeof(ChromeWindow));
		private static readonly RoutedCommand RestoreDragWindowCommand =
			new RoutedCommand("RestoreDragWindow", typeof(ChromeWindow));

		private void DragWindow(object sender, ExecutedRoutedEventArgs e)
		{
			if (WindowState == WindowState.Normal)
			{
				DragMove();
			}
		}

		private void RestoreDragWindow(object sender, ExecutedRoutedEventArgs e)
		{
			if (WindowState != WindowState.Maximized)
			{
				return;
			}

			// Restoring first and then calling DragMove makes a title-bar drag on a maximized
			// window pull it back to its normal size and continue moving it.
			WindowState = WindowState.Normal;
			DragMove();
		}

		#endregion

		private IntPtr GetWindowHandle()
		{
			// Before the HWND exists the helper returns zero, which is not cached, so later calls
			// keep asking until a real handle is available.
			if (_cachedHandle == IntPtr.Zero)
			{
				_cachedHandle = new WindowInteropHelper(this).Handle;
			}
			return _cachedHandle;
		}

		private bool IsResizeAllowed()
		{
			return WindowResizeMode == ResizeMode.CanResize || WindowResizeMode == ResizeMode.CanResizeWithGrip;
		}
	}
}
