/*
 * Starts the application inside a Noah host window. CreateChildContainer shows a splash window on
 * its own thread, initializes CEF and the core, bootstraps the application into a Win32ShellHost
 * under the host's window, and returns the handle of the hosting window. The splash window is
 * driven through SplashWindowWrapper, whose Close is given to the shell host so the splash closes
 * once the shell first renders. Failures return -1, and the exception is kept for
 * GetCreateChildContainerErrorMessage. ShutDown stops CEF, queues the GUI dispatcher shutdown and
 * disposes everything scheduled during startup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using CefSharp;
using Norlebex.Core;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Threading;
using Norlebex.NoahIntegration.EntryPoints.Noah;
using Norlebex.NoahIntegration.Module.Telvara;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Common;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Shell;
using Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow;
using Norlebex.PhonemeTest.Infrastructure.Log;
using Norlebex.PhonemeTest.Infrastructure.Win32;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Noah.Telvara
{
    public class Noah3EntryPoint : EntryPointBase, INoah3EntryPoint
    {
        /// <summary>
        /// Set only by the catch in CreateChildContainer; null means no failure has been recorded.
        /// </summary>
        private Exception _lastException = null;
        private Win32ShellHost _shellHost;
        private Bootstrapper _bootstrapper = null;

        /// <summary>
        /// Returns the hosting window handle as an int on success, and -1 when the singleton check
        /// fails or any step throws.
        /// </summary>
        public int CreateChildContainer(int hwnd, int nativeSplashHandle, int startTime)
        {
            // Lets a debugger be attached at launch when an instance named
            // BreakOnPhonemeTestLaunch exists.
            if (SingleInstance.SingleInstanceExists("BreakOnPhonemeTestLaunch"))
            {
                Debugger.Launch();
            }

            try
            {
                using (var splashThreadDispatcher = new ThreadDispatcher("Noah3EntryPoint: Splash screen"))
                {
                    var noahModuleSever = new Noah3ModuleSever(new PhonemeTest.Infrastructure.Log.LogService(new Norlebex.Core.Logging.LogWriters.NamedLogWriter(new Norlebex.Core.Logging.LogWriters.TraceLogWriter(), "NoahIntegration.Module.Telvara.Noah3ModuleSever")));
                    // Close requests from the host are cancelled while the bootstrapper reports
                    // that it cannot start an application shutdown.
                    noahModuleSever.OnClosing += (sender, args) => args.Cancel = !_bootstrapper.CanInitiateApplicationShutdown();

                    // Display the splash window first on the separate thread but wait until it's opened and initialized
                    var splashWindow = splashThreadDispatcher.Dispatcher.Invoke(CreateSplashWindowOnSplashThread);
                    // Invoke blocks until the window has been shown on the splash thread, so the
                    // handle read next belongs to a shown window.
                    splashThreadDispatcher.Dispatcher.Invoke(splashWindow.Show);

                    // Hooks the splash window's message handler on the splash thread and returns
                    // its native handle, which SplashWindowWrapper then uses to send status
                    // updates.
                    var nativeSplashWindowHwnd = (System.IntPtr)splashThreadDispatcher.Dispatcher.Invoke(new Func<SplashWindow.SplashWindow, System.IntPtr>(RegisterMessageHandler), splashWindow);

                    var cefSettings = new CefSettings();
                    Cef.Initialize(cefSettings);

                    var core =
                        Core.Create(new IntegrationContext(IntegrationMode.RunningInNoah, startTime));
                    ScheduleDisposeOnShutdown(core);
                    var newSplashScreen = new SplashWindowWrapper(nativeSplashWindowHwnd); 
                    ScheduleDisposeOnShutdown(newSplashScreen);

                    // Passing newSplashScreen.Close as the first-rendered callback closes the
                    // splash once the shell content is first drawn.
                    _shellHost = new Win32ShellHost(new System.IntPtr(hwnd), newSplashScreen.Close);
                    _bootstrapper = new Bootstrapper(core, this, newSplashScreen);
                    // Stopping the application is tied to _multiDisposer, so ShutDown triggers it.
                    ScheduleDisposeOnShutdown(new DelegateDisposable(_bootstrapper.StopApplication));

                    // Register external instance. Must be done after bootstrapper is intialized
                    _bootstrapper.ContainerCreated +=
                        (sender, args) => args.Data.RegisterExternallyControlledInstance<NoahIntegration.Module.INoahModuleSever>(noahModuleSever);

                    // On a failed singleton check the splash is closed and -1 is returned; every
                    // other result goes on to the patient and session selector.
                    var bootstrapResult = _bootstrapper.BootstrapApplication(_shellHost);
                    if (bootstrapResult == BootstrapperBase.BootstrapResult.SingletonCheckFailed)
                    {
                        newSplashScreen.Close();
                        return -1;
                    }

                    _bootstrapper.ContainerManager.Resolve<NoahPatientAndSessionSelector>().Run();
                    return _shellHost.GetHostingHwndSource().Handle.ToInt32();
                }
            }
            catch (Exception exception)
            {
                // Keeps the exception so the host can fetch its text through
                // GetCreateChildContainerErrorMessage.
                _lastException = exception;
                return -1;
            }
        }

        public void GuiContextChanged(NoahIntegration.EntryPoints.GuiContextEvent eventType)
        {
        }

        public void SetSiteWindow(int siteWindow)
        {
            // Values of zero or below are ignored; the shell host must already exist from
            // CreateChildContainer.
            if (siteWindow > 0)
            {
                _shellHost.SetSiteWindow(new System.IntPtr(siteWindow));
            }
        }

        public string GetCreateChildContainerErrorMessage()
        {
            // An empty string means no exception has been recorded.
            if (_lastException == null)
            {
                return "";
            }
            return _lastException.ToString();
        }

        public void ShutDown()
        {
            Cef.Shutdown();

            // BeginInvokeShutdown only queues the shutdown and returns at once, so _multiDisposer
            // is disposed right after the request is queued.
            GuiDispatcher.BeginInvokeShutdown(DispatcherPriority.Send);

            _multiDisposer.Dispose();
        }

        private static System.IntPtr RegisterMessageHandler(SplashWindow.SplashWindow splashWindow)
        {
            var helper = new WindowInteropHelper(splashWindow);
            var source = HwndSource.FromHwnd(helper.Handle);
            // The handle is returned even when no HwndSource is found, and in that case no hook is
            // added.
            if (source != null)
            {
                source.AddHook(splashWindow.HandleSplashMessages);
            }
            return helper.Handle;
        }

        /// <summary>
        /// This method has to be called on the splash screen thread ONLY
        /// </summary>
        private static SplashWindow.SplashWindow CreateSplashWindowOnSplashThread()
        {
            var splashWindow = new SplashWindow.SplashWindow();

            // Create a dispatcher to shutdown the splash window thread if the window
            // itself is closed.
            Dispatcher splashWindowDispatcher = splashWindow.Dispatcher;
            // Closing the splash window shuts down its dispatcher, which ends the message loop of
            // the splash thread.
            splashWindow.Closed
                       += delegate
                              {
                                  splashWindowDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                              };
            return splashWindow;
        }
    }
}
