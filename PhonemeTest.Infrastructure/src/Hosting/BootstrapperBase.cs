using System;
using System.Globalization;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting.Shell;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Shell;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting
{
    /// <summary>
    /// Entry point of the application. The start occurs in different stages:
    /// <para>1) Create the "shell" container as the root for all further created containers. It loads common types that are required by all other containers.</para>
    /// <para>2) Create the application service container and load all application service components there.</para>
    /// <para>3) Create the user interface container and load all used user interface components there.</para>
    /// <para>4) Create the shell and initialize it.</para>
    /// <para>5) Execute all other family initialization code and initialize the family.</para>
    /// <para>6) Start the shell.</para>
    /// </summary>
    /// <remarks>
    /// Successor of the NoahBootstrapper. Not specifically application related.
    /// </remarks>
    public abstract class BootstrapperBase
    {
        /// <summary>
        /// Holds objects registered for shutdown; StopApplication disposes them and Clear keeps a
        /// second stop from reaching them again.
        /// </summary>
        private readonly MultiDisposer _disposer = new MultiDisposer();
        private BootstrapperStage _currentStage;

        public enum BootstrapResult
        {
            SingletonCheckFailed,
            Finished,
        }

        /// <summary>
        /// Start the application!
        /// </summary>
        /// <param name="shellHost">Shell host</param>
        /// <returns>The bootstrap result</returns>
        public BootstrapResult BootstrapApplication(IShellHostControl shellHost)
        {
            Guard.ArgumentNotNull(shellHost, "shellHost");

            // A second call throws, because the stage is no longer NotStarted.
            CheckCurrentStage(BootstrapperStage.NotStarted);

            // A failed singleton check returns before any stage change, so the stage stays
            // NotStarted.
            if (!PerformSingletonInstanceCheck())
            {
                return BootstrapResult.SingletonCheckFailed;
            }

            ChangeCurrentStage(BootstrapperStage.CreateShellContainer);
            CreateShellContainer(shellHost);

            ChangeCurrentStage(BootstrapperStage.CreateApplication);
            CreateApplication();

            ChangeCurrentStage(BootstrapperStage.CreateShell);
            CreateShell();

            ChangeCurrentStage(BootstrapperStage.InitializeApplication);
            InitializeApplication();

            ChangeCurrentStage(BootstrapperStage.ShellBootstrapped);

            // Hosting runs after ShellBootstrapped is announced, and ShellHosted is set only after
            // it returns without error.
            HostShell(shellHost);

            ChangeCurrentStage(BootstrapperStage.ShellHosted);

            return BootstrapResult.Finished;
        }

        public virtual void StopApplication()
        {
            // Dispose all objects
            _disposer.Dispose();
            _disposer.Clear();
        }

        public bool CanInitiateApplicationShutdown()
        {
            // Shutdown can be requested only after hosting completed; before that it is refused
            // without asking the subclass.
            return _currentStage == BootstrapperStage.ShellHosted && DoCanInitiateApplicationShutdown();
        }

        protected virtual void OnCurrentStageChanged(BootstrapperStage currentStage)
        {

        }

        #region following members need to be overridden

        protected abstract bool PerformSingletonInstanceCheck();

        protected abstract void CreateShellContainer(IShellHost shellHost);

        protected abstract void CreateApplication();

        protected abstract void CreateShell();

        protected abstract void InitializeApplication();

        protected abstract void HostShell(IShellHostControl shellHost);

        protected abstract bool DoCanInitiateApplicationShutdown();
        #endregion

        #region helper members

        protected void ScheduleDisposeOnShutdown(IDisposable toDispose)
        {
            Guard.ArgumentNotNull(toDispose, "toDispose");
            _disposer.Add(toDispose);
        }

        private void CheckCurrentStage(BootstrapperStage requiredStage)
        {
            // The message uses the invariant culture, so it reads the same under any UI language.
            if (requiredStage != _currentStage)
            {
                throw new InvalidOperationException(string.Format(
                    CultureInfo.InvariantCulture, "Stage {0} required but within stage {1}", requiredStage, _currentStage));
            }
        }

        private void ChangeCurrentStage(BootstrapperStage startupStage)
        {
            // The stage is stored before the hook runs, so a hook calling
            // CanInitiateApplicationShutdown sees the new stage.
            _currentStage = startupStage;
            OnCurrentStageChanged(_currentStage);
        }
        #endregion
    }

    public static class BootstrapperStageExtensions
    {
        public static int GetPercentage(this BootstrapperStage stage)
        {
            // Percentages rise with the stage order, from 0 at NotStarted to 100 when hosted.
            switch (stage)
            {
                case BootstrapperStage.NotStarted:
                    return 0;
                case BootstrapperStage.CreateShellContainer:
                    return 20;
                case BootstrapperStage.CreateApplication:
                    return 40;
                case BootstrapperStage.CreateShell:
                    return 65;
                case BootstrapperStage.InitializeApplication:
                    return 75;
                case BootstrapperStage.ShellBootstrapped:
                    return 90;
                case BootstrapperStage.ShellHosted:
                    return 100;
                default:
                    // Unknown stages return -1, which callers must clamp or ignore.
                    return -1; // invalid percentage number
            }
        }
    }
}
