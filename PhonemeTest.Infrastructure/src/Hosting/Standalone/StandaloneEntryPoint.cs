/*
 * Starts the application in standalone mode. It creates the core, initializes the embedded
 * Chromium runtime and picks a real or dummy splash window. It then builds the WPF shell host and
 * the bootstrapper, and runs the application inside a using block over the inherited
 * _multiDisposer. Any exception is caught and stored so GetLastErrorMessage can report it.
 * Cef.Shutdown runs on every exit path.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Standalone
{
    using System;
    using System.IO;
    using System.Windows.Threading;
    using CefSharp;
    using Norlebex.Core;
    using Norlebex.NoahIntegration.EntryPoints;
    using Norlebex.NoahIntegration.EntryPoints.Standalone;
    using Norlebex.PhonemeTest.Infrastructure.Hosting.Common;
    using Norlebex.PhonemeTest.Infrastructure.Hosting.Shell;
    using Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow;

    public class StandaloneEntryPoint : EntryPointBase, IStandaloneEntryPoint
    {
        /// <summary>
        /// Holds the exception from the last failed launch; it stays null after a successful one.
        /// </summary>
        private Exception _lastException;
        private WpfShellHost _shellHost;
        private BootstrapperBase _bootstrapper;

        /// <summary>
        /// Returns true on a normal run and when the singleton check fails; returns false only when
        /// an exception escapes, after storing it. splash is a native window handle passed as an
        /// int, where zero means no splash.
        /// </summary>
        public bool LaunchApplication(int splash, int startTime, string commandLine)
        {
            try
            {
                var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone, startTime));
                ScheduleDisposeOnShutdown(core);

                var settings = new CefSettings();
                // Cef is initialized before any shell or browser object is built, and the finally
                // block below pairs it with Cef.Shutdown.
                Cef.Initialize(settings);

                var applicationTitle = Format.Invariant(
                    "{0} {1}",
                    core.ProductEnvironment.ApplicationName,
                    core.ProductEnvironment.ApplicationVersion);

                var splashPtr = new IntPtr(splash);
                ISplashWindow splashWindow;
                // A zero handle gets a DummySplashWindow, so later Close calls never need a null
                // check.
                if (splashPtr != IntPtr.Zero)
                {
                    var splashWindowWrapper = new SplashWindowWrapper(splashPtr);
                    ScheduleDisposeOnShutdown(splashWindowWrapper);
                    splashWindow = splashWindowWrapper;
                }
                else
                {
                    splashWindow = new DummySplashWindow();
                }

                _shellHost = new WpfShellHost(applicationTitle, SignalApplicationFirstRendered, splashWindow.Close);
                _bootstrapper = new Bootstrapper(core, this, splashWindow);

                using (_multiDisposer)
                {
                    ScheduleDisposeOnShutdown(new DelegateDisposable(_bootstrapper.StopApplication));
                    // Window closing is cancelled whenever the bootstrapper reports that shutdown
                    // cannot start yet.
                    _shellHost.WindowClosing += (sender, e) => { e.Cancel = !_bootstrapper.CanInitiateApplicationShutdown(); };
                    var bootstrapResult = _bootstrapper.BootstrapApplication(_shellHost);
                    // Another instance failed the singleton check: only the splash is closed, the
                    // hosting window is never shown, and the launch still reports true.
                    if (bootstrapResult == BootstrapperBase.BootstrapResult.SingletonCheckFailed)
                    {
                        splashWindow.Close();
                        return true;
                    }

                    _shellHost.ShowAndActivateHostingWindow();
                    _shellHost.RunApplication();
                }

                return true;
            }
            catch (Exception thrownException)
            {
                _lastException = thrownException;
                return false;
            }
            finally
            {
                // Runs after the catch as well, so Cef is shut down on success, on a singleton
                // exit and on failure alike.
                Cef.Shutdown();
            }
        }

        /// <summary>
        /// Returns the full exception text including its stack trace, or null when no failure was
        /// recorded.
        /// </summary>
        public string GetLastErrorMessage()
        {
            return _lastException?.ToString();
        }

        #region IStandaloneEntryPoint Members

        public void GuiContextChanged(GuiContextEvent eventType)
        {
        }

        #endregion IStandaloneEntryPoint Members
    }
}
