/*
 * Starts the application behind a splash screen. Main creates and shows a splash window on the
 * ThreadDispatcher's dispatcher, hooks the window's message handler into its HWND, and passes that
 * handle and the startup tick count to LaunchApplication. Afterwards, whether launch returned or
 * threw, the window is closed if its dispatcher is still running.
 */
using System;
using Norlebex.NoahIntegration.EntryPoints.Standalone;
using Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Standalone;
using Norlebex.Core.Presentation.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Norlebex.PhonemeTest.ManagedLauncher
{
    public static class Program
    {
        [STAThread]
        private static void Main()
        {
            // Read first, so the tick count given to launch is as close to process start as
            // possible.
            var bootupTicks = Environment.TickCount;

            using (var splashThread = new ThreadDispatcher(@"ManagedLauncher: Splash screen"))
            {
                // show the splash screen as soon as possible
                var splashWindow = splashThread.Dispatcher.Invoke(CreateSplashWindowOnSplashThread);
                splashThread.Dispatcher.Invoke(splashWindow.Show);
                // Runs after Show, because the HWND the hook needs is only created when the window
                // is shown.
                var splashWindowHandle = (IntPtr)splashThread.Dispatcher.Invoke(new Func<SplashWindow, IntPtr>(RegisterMessageHandler), splashWindow);

                IStandaloneEntryPoint startup = new StandaloneEntryPoint();

                try
                {
                    startup.LaunchApplication(splashWindowHandle.ToInt32(), bootupTicks, string.Empty);
                }
                finally
                {
                    // Skipped if the window already closed, since its Closed handler has shut the
                    // dispatcher down.
                    if (!splashWindow.Dispatcher.HasShutdownFinished)
                    {
                        splashThread.Dispatcher.Invoke(splashWindow.Close);
                    }
                }
            }
        }

        private static IntPtr RegisterMessageHandler(SplashWindow splashWindow)
        {
            var interopHelper = new WindowInteropHelper(splashWindow);
            var splashHwndSource = HwndSource.FromHwnd(interopHelper.Handle);
            // With no source for the handle, no hook is added but the handle is still returned.
            if (splashHwndSource != null)
            {
                splashHwndSource.AddHook(splashWindow.HandleSplashMessages);
            }
            return interopHelper.Handle;
        }

        private static SplashWindow CreateSplashWindowOnSplashThread()
        {
            var splashWindow = new SplashWindow();
	        var splashDispatcher = splashWindow.Dispatcher;

	        // Closing the window shuts down its dispatcher.
	        splashWindow.Closed += (s, e) => splashDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
	        return splashWindow;
        }
    }
}
