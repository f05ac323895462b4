using System.Diagnostics;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Windows;
using Norlebex.Core.Settings;

namespace Norlebex.PhonemeTest.Infrastructure.Internal
{
    /// <summary>
    /// Helper class for handling the window placement settings for the hosting window
    /// </summary>
    public class HostingWindowPlacementSettings : WindowPlacementSettingsBase
    {
        /// <summary>
        /// Errors from the base class are routed through the log service by way of
        /// ErrorLoggerAdapter.
        /// </summary>
        public HostingWindowPlacementSettings(ILogService logService, IAppSettingsHandler appSettingsHandler)
            : base(new ErrorLoggerAdapter(logService))
        {
            _appSettingsHandler = Guard.ArgumentNotNull(appSettingsHandler, "appSettingsHandler");
        }

        #region private fields

        private readonly IAppSettingsHandler _appSettingsHandler;
        #endregion

        /// <summary>
        /// Attaches to the window events to handle automatic saving and restoring of window coordinates
        /// </summary>
        public void AttachToWindow(System.Windows.Window window)
        {
            if (window == null)
                return;

            window.Closing += WindowClosing;
            // Placement is applied at SourceInitialized, when the window handle exists but before
            // the window is shown.
            window.SourceInitialized += OnSourceInitialized;
        }

        /// <summary>
        /// Load the window placement when the window is being initialized
        /// </summary>
        private void OnSourceInitialized(object sender, System.EventArgs e)
        {
            var window = sender as System.Windows.Window;
            if (window != null)
                TryLoadWindowPlacement(window);
        }

        /// <summary>
        /// Save the window placement when the window is being closed.
        /// Also unregister event handler.
        /// </summary>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var window = sender as System.Windows.Window;
            if (window != null)
            {
                SaveWindowPlacement(window);
                // The handlers are removed on the first close, so a window placement is saved at
                // most once per attach. This holds even if that close is later canceled.
                window.Closing -= WindowClosing;
                window.SourceInitialized -= OnSourceInitialized;
            }
        }

        protected override string WindowPlacement
        {
            // Null means nothing has been saved yet.
            get { return _appSettingsHandler.GetStringValue("Hosting.HostingWindowPlacement", null); }
            set { _appSettingsHandler.SetStringValues("Hosting.HostingWindowPlacement", value); }
        }

        protected override bool RestoreWindowPlacement
        {
            // Restoring defaults to on when the setting is absent.
            get { return _appSettingsHandler.GetBoolValue("Hosting.RestoreWindowPlacement", true); }
            set { _appSettingsHandler.SetBoolValues("Hosting.RestoreWindowPlacement", value); }
        }

        public class ErrorLoggerAdapter : IErrorLogger
        {
            private readonly ILogService _logService;

            public ErrorLoggerAdapter(ILogService logService)
            {
                _logService = Guard.ArgumentNotNull(logService, "logService");
            }

            [DebuggerStepThrough]
            public void Error(string message, System.Exception e)
            {
                _logService.Error(message, e);
            }
        }
    }
}
