/*
 * Adapts the shell host and the entry-point control to IHostingEnvironment, passing on the owner
 * handle, close requests and post-shutdown actions. It registers itself on the current WPF
 * application when built and removes that registration on Dispose.
 */
using System;
using System.Windows;
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting.Shell;

namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    public class HostingEnvironment : IHostingEnvironment, IDisposable
    {
        private readonly IShellHost _shellHost;
        private readonly IEntryPointControl _entryPointControl;

        public HostingEnvironment(IShellHost shellHost, IEntryPointControl entryPointControl)
        {
            _shellHost = Guard.ArgumentNotNull(shellHost, "shellHost");
            _entryPointControl = Guard.ArgumentNotNull(entryPointControl, "entryPointControl");

            // Registration happens in the constructor, so the application sees this instance as
            // soon as it is created.
            Application.Current.SetHostingEnvironment(this);
        }

        public void Dispose()
        {
            // Sets null rather than restoring an earlier value, so disposing clears whatever
            // registration is present.
            Application.Current.SetHostingEnvironment(null);
        }

        public IntPtr Owner
        {
            get { return _shellHost.Owner; }
        }

        public void RequestClose()
        {
            _shellHost.RequestClose();
        }

        public void ScheduleActionForExecuteAfterShutdown(Action action)
        {
            _entryPointControl.ScheduleActionForExecuteAfterShutdown(action);
        }
    }
}
