using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Shell
{
    /// <summary>
    /// Hosts the shell in its own top-level WPF window, for use outside an embedding host.
    /// </summary>
    public class WpfShellHost : IShellHostControl
    {
        private readonly string _title;
        private readonly Action _firstRenderedCallback;
        private readonly Action _windowActivatedCallback;
        private Window _window;
        private RenderMode _renderMode;

        private bool _isShown;

        #region ShellHost Implementation

        public WpfShellHost(string title, Action firstRenderedCallback, Action windowActivatedCallback)
        {
            _title = title;
            _firstRenderedCallback = firstRenderedCallback;
            _windowActivatedCallback = windowActivatedCallback;
        }

        /// <summary>
        /// The shell has to be a Window itself, and hosting may happen only once.
        /// </summary>
        public void Host(UIElement shell, RenderMode renderMode, Action<Window> hostingWindowCreatedCallback)
        {
            Guard.ArgumentNotNull(shell, "shell");
            if (_window != null)
            {
                throw new InvalidOperationException("Already a shell hosted.");
            }

            _window = shell as Window;
            if (_window == null)
            {
                throw new InvalidOperationException("In noah hosting case, the shell has to be of type Window");
            }

            _renderMode = renderMode;
            if (_firstRenderedCallback != null)
            {
                _window.ContentRendered += OnWindow_ContentRendered;
            }

            _window.Title = _title;
            _window.KeyDown += OnWrappingWindow_KeyDown;
            _window.Closing += OnWrappingWindow_Closing;

            // This must be inoked after everything is initialized - otherwise the splash screen
            // might be closed while we are still initializing something
            if (hostingWindowCreatedCallback != null)
            {
                hostingWindowCreatedCallback.Invoke(_window);
            }
        }

        /// <summary>
        /// Ignored until the window has been shown; closing is queued at Send priority on the
        /// window's dispatcher.
        /// </summary>
        public void RequestClose()
        {
            if (_isShown == true)
            {
                _window.Dispatcher.BeginInvoke(new Action(_window.Close), DispatcherPriority.Send);
            }
        }
        #endregion

        public IntPtr Owner { get; private set; }

        #region Events
        public event System.Windows.Input.KeyEventHandler KeyDown;
        public event CancelEventHandler WindowClosing;
        #endregion

        /// <summary>
        /// Blocks until the WPF application exits; Application.Current has to exist already.
        /// </summary>
        public void RunApplication()
        {
            // This method does not return until the application is finished
            Application app = Application.Current;
            app.MainWindow = app.MainWindow;
            app.Run(_window);
        }

        /// <summary>
        /// The window has to be hosted first; Owner is valid only after this call, since the handle
        /// exists once the window is shown.
        /// </summary>
        public void ShowAndActivateHostingWindow()
        {
            _window.Show();
            _window.Activate(); // <- otherwise the native splash screen was closed but the window never cut the focus from the console (can happen when NoahMessage pump thread comes to a halt)
            RenderModeHelper.ApplyRenderModeToVisual(_window, _renderMode);

            if (_windowActivatedCallback != null)
            {
                _windowActivatedCallback();
            }

            // In this case the hwnd should be retrieved on the main window (without the timer-hack) since the shell is somehow hosted inside the main window
            Owner = new WindowInteropHelper(_window).Handle; // <- retrieve the hwnd where the shell is hosted to, so that there might be a parent-child relation for modal dialogs
            // Set last, so RequestClose cannot close a window that is still being set up.
            _isShown = true;
        }

        private void OnWrappingWindow_Closing(object sender, CancelEventArgs args)
        {
            if (WindowClosing != null)
            {
                WindowClosing(this, args);
            }
        }

        private void OnWrappingWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }

        /// <summary>
        /// Fires the first-render callback once, then detaches itself.
        /// </summary>
        private void OnWindow_ContentRendered(object sender, EventArgs e)
        {
            var window = sender as Window;
            if (_firstRenderedCallback != null)
            {
                _firstRenderedCallback();
            }
            if (window != null)
            {
                window.ContentRendered -= OnWindow_ContentRendered;
            }
        }
    }
}
