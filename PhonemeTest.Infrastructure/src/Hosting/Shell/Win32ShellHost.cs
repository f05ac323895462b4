/*
 * Hosts the application shell as a visible child window of a native parent through an HwndSource.
 * Host builds that source once, and its first ContentRendered invokes the callback given at
 * construction. SetSiteWindow records the window that RequestClose posts WM_CLOSE to, derives
 * Owner from that window's topmost parent and raises OwnerInitialized. Key presses on the
 * invisible main window are raised again as this host's KeyDown, with the host as sender.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Win32;
using Norlebex.Core.Presentation.Windows;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Shell
{
    public class Win32ShellHost : IShellHostControl
    {
        private readonly Action _firstRenderedCallback;

        /// <summary>
        /// Parent of the child HwndSource; set once in the constructor.
        /// </summary>
        private readonly IntPtr _hwndParent = IntPtr.Zero;
        /// <summary>
        /// Stays zero until SetSiteWindow receives a nonzero handle; RequestClose does nothing
        /// while it is zero.
        /// </summary>
        private IntPtr _siteWindow = IntPtr.Zero;
        private HwndSource _hwndSource;
        private Window _invisibleMainWindow;

        public Win32ShellHost(IntPtr hwndParent, Action firstRenderedCallback)
        {
            _hwndParent = hwndParent;
            _firstRenderedCallback = firstRenderedCallback;
        }

        public void Host(UIElement shell, RenderMode renderMode, Action<Window> hostingWindowCreatedCallback)
        {
            Guard.ArgumentNotNull(shell, "shell");

            // A second call throws, because only one HwndSource is kept.
            if (_hwndSource != null)
            {
                throw new InvalidOperationException("Already a shell hosted.");
            }

            _invisibleMainWindow = new Window {Content = shell};
            _invisibleMainWindow.KeyDown += OnInvisibleMainWindow_KeyDown;

            // WS_CHILD places the source inside the parent window instead of creating a top-level
            // window; unchecked lets the combined flags convert to int even when the high bit is
            // set.
            var hwndSourceParameters = new HwndSourceParameters
                                           {
                                                   WindowStyle = unchecked((int) (WS.WS_CHILD | WS.WS_VISIBLE)),
                                                   ParentWindow = _hwndParent
                                           };
            _hwndSource = new HwndSource(hwndSourceParameters);
            _hwndSource.CompositionTarget.BackgroundColor = Colors.LightGray;
            _hwndSource.RootVisual = shell;
            RenderModeHelper.ApplyRenderModeToVisual(_hwndSource.RootVisual, renderMode);
            // The handler detaches itself after the first render, so the callback runs only once.
            _hwndSource.ContentRendered += OnHwndSource_ContentRendered;

            // The startup size for the embedded application inside I-Suite should be zero
            _hwndSource.SizeToContent = SizeToContent.Manual;
        }

        public void RequestClose()
        {
            if (_siteWindow != IntPtr.Zero)
            {
                _siteWindow.PostMessage(NativeMethods.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public IntPtr Owner { get; private set; }

        public event EventHandler OwnerInitialized;

        public event System.Windows.Input.KeyEventHandler KeyDown;

        public HwndSource GetHostingHwndSource()
        {
            return _hwndSource;
        }

        public void SetSiteWindow(IntPtr siteWindow)
        {
            if (siteWindow != IntPtr.Zero)
            {
                _siteWindow = siteWindow;
                UpdateOwner(siteWindow);
            }
        }

        private void UpdateOwner(IntPtr owner)
        {
            // Owner is the topmost ancestor of the site window as found by
            // ParentWindowInteropHelper, not the site window itself.
            Owner = ParentWindowInteropHelper.GetTopmostParentWindow(owner);
            OwnerInitialized.Notify(this, EventArgs.Empty);
        }

        private void OnHwndSource_ContentRendered(object sender, EventArgs e)
        {
            var hwndSource = sender as HwndSource;
            // A null callback is allowed, and the handler still detaches itself.
            if (_firstRenderedCallback != null)
            {
                _firstRenderedCallback();
            }
            if (hwndSource != null)
            {
                hwndSource.ContentRendered -= OnHwndSource_ContentRendered;
            }
        }

        private void OnInvisibleMainWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }
    }
}
