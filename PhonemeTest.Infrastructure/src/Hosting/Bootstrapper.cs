using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Composite;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.Core.Settings;
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting.Shell;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Internal;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Shell;
using Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow;
using Norlebex.PhonemeTest.Infrastructure.Internal;
using Norlebex.PhonemeTest.Infrastructure.Localization;
using Norlebex.PhonemeTest.Library.Presentation.Localization;
using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Math = System.Math;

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
    public class Bootstrapper : BootstrapperBase
    {
        private readonly ITranslationManager _translationManager;
        private readonly ILogService _logService;
        private readonly IEntryPointControl _entryPointControl;
        private readonly ISplashWindow _splashWindow;
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private readonly ICultureInfoManager _cultureInfoManager;
        private readonly ICore _core;
        private readonly bool _isFirstStartupAfterInitialization;
        private UIElement _shell;
        private bool _singletonCheckSuccessfullyPassed;

        /// <summary>
        /// Gets or sets the exception handling.
        /// </summary>
        protected IExceptionHandling ExceptionHandling { get; set; }

        /// <summary>
        /// Gets the manager for the used DI-container instance.
        /// </summary>
        public IContainerManager ContainerManager { get; private set; }

        /// <summary>
        /// Occurs when the container is created.
        /// </summary>
        public event EventHandler<EventArgs<IContainerManager>> ContainerCreated;

        /// <summary>
        /// Initializes a new instance of the <see cref="Bootstrapper"/> class.
        /// </summary>
        /// <param name="core">The core.</param>
        /// <param name="entryPointControl">The entry point control.</param>
        /// <param name="splashWindow">The splash window.</param>
        public Bootstrapper(ICore core, IEntryPointControl entryPointControl, ISplashWindow splashWindow)
        {
            _core = core;
            _entryPointControl = entryPointControl;
            _splashWindow = splashWindow;

            // necessary to be able to translate string without problems
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");

            var logManager = _core.LogManager;
            _logService = logManager.ResolveLogServiceForType(typeof(Bootstrapper));

            var productEnvironment = _core.ProductEnvironment;
            // The format string uses three placeholders, so the integration mode passed as a
            // fourth argument does not show in the message.
            _logService.InfoFormat("Starting Application '{0} {1} ({2})'", productEnvironment.ApplicationName,
                                   productEnvironment.ApplicationVersion, productEnvironment.AppInstVariant, _core.IntegrationContext.IntegrationMode);

            // True when the environment records a settings save time later than the loaded
            // settings file's last change; this flag is passed to application initialization.
            _isFirstStartupAfterInitialization = _core.Environment.LastAppSettingsSaveTime > _core.AppSettingsControl.DateLastModified;

            // Before filling some containers, create the translation manager
            _translationManager = _core.TranslationManager;
            // The culture manager reads the stored language from the settings and the environment;
            // it is later registered in the shell container.
            _cultureInfoManager = new CultureInfoManager(_logService, _core.AppSettingsControl, _core.Environment);

            var uiCulture = _cultureInfoManager.GetLanguage();
            _logService.InfoFormat("Change language to {0}", uiCulture);
            _translationManager.ChangeLanguage(uiCulture);
        }

        #region base class

        protected override bool PerformSingletonInstanceCheck()
        {
            // On success the instance handle is held until shutdown, which keeps other copies
            // blocked until it is disposed.
            if (!ApplicationSingletonCheck.TryRegisterSingleInstance(out SingleInstance appStartSingleInstanceCheck))
            {
                _logService.Warn("Application already running!");
                // The message text depends on whether the program was started from within Noah or
                // standalone.
                if (_core.IntegrationContext.IsRunningInNoah)
                {
                    //// nothing can be done at the moment - Macro must be started again with paramter to focus on Phoneme test
                    var caption = _translationManager.TranslateEnum(BootstrapperMessages.NoahSingletonCheckWarning);
                    var messageString = _translationManager.TranslateEnum(BootstrapperMessages.NoahSingletonCheckWarning, EnumTranslationType.Description);
                    // DefaultDesktopOnly shows the box on the default desktop even though no
                    // window is open yet.
                    MessageBox.Show(messageString, caption, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                }
                else
                {
                    var caption = _translationManager.TranslateEnum(BootstrapperMessages.StandaloneSingletonCheckWarning);
                    var messageString = _translationManager.TranslateEnum(BootstrapperMessages.StandaloneSingletonCheckWarning, EnumTranslationType.Description);
                    MessageBox.Show(messageString, caption, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                }
                // Returning false ends bootstrapping before any container exists, and
                // StopApplication then skips saving settings.
                return false;
            }
            _singletonCheckSuccessfullyPassed = true;
            ScheduleDisposeOnShutdown(appStartSingleInstanceCheck);
            return true;
        }

        protected override void OnCurrentStageChanged(BootstrapperStage currentStage)
        {
            _logService.DebugFormat("Change bootstrapper stage to {0}", currentStage);

            // Stages without a translation are logged only.
            var displayedMessage = _translationManager.TranslateEnum(currentStage);
            if (displayedMessage != null)
            {
                var percentage = currentStage.GetPercentage();

                // The bootstrapping has an segment range of 95% in the splash window (between 5% and 100%)
                percentage = (int)(5 + 0.95 * Math.Max(0, Math.Min(100, percentage)));
            }
        }

        protected override void CreateShellContainer(IShellHost shellHost)
        {
            var containerManager = global::Norlebex.PhonemeTest.Infrastructure.ContainerManager.CreateContainer(_core, new DispatcherAdapter(_dispatcher));
            ScheduleDisposeOnShutdown(containerManager);
            ContainerManager = containerManager;

            // Hooked once the container exists; until ExceptionHandling is resolved while the
            // shell is hosted, the handler only logs.
            AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;

            ContainerManager.RegisterExternallyControlledInstance(_entryPointControl);
            ContainerManager.RegisterExternallyControlledInstance(_cultureInfoManager);
            ContainerManager.RegisterSingletonInstance<IShellHost>(shellHost);

            // The event is copied into a local so that an unsubscribe between the null check and
            // the call cannot cause a null reference.
            var containerCreated = ContainerCreated;
            if (containerCreated != null)
            {
                containerCreated(this, new EventArgs<IContainerManager>(ContainerManager));
            }
        }

        protected override void CreateApplication()
        {
            var applicationCreation = ContainerManager.Resolve<IApplicationCreation>();
            applicationCreation.CreateApplication();
            _logService.Debug("Application created");

            // A frame rate missing from the settings falls back to the helper's automatic value.
            var frameRate = _core.AppSettingsControl.AppSettingsHandler.GetIntValue("UserInterface.FrameRate", FrameRateHelper.AutoFrameRate);
            _logService.DebugFormat("Initialize framerate to {0} frames/s", frameRate);
            FrameRateHelper.SetFrameRate(frameRate);

            // Value converters use the current culture as it is when the application is created.
            var converterLanguage = ConverterCultureHelper.SetDefaultConverterLanguage(CultureInfo.CurrentCulture);
            _logService.DebugFormat("Initialized default value converter language to {0}", converterLanguage);
        }

        protected override void CreateShell()
        {
            _shell = ContainerManager.Resolve<IShellFactory>().CreateShell();
            RegionManager.SetRegionManager(_shell, ContainerManager.Resolve<IRegionManager>());
        }

        protected override void InitializeApplication()
        {
            // Hooked before application initialization so that UI exceptions raised there are
            // caught; they are only logged until ExceptionHandling exists.
            _dispatcher.UnhandledException += OnUnhandledUiException;

            ContainerManager.Resolve<IApplicationInitialization>().Initialize(_isFirstStartupAfterInitialization);
            var globalSettings = ContainerManager.Resolve<IGlobalSettings>();
            // The remote interface host is always switched on, so the check below always starts
            // it.
            if (!globalSettings.EnableRemoteInterfaceHost)
            {
                globalSettings.EnableRemoteInterfaceHost = true;
            }

            // In older Beta installations ApplicationVolume was sometimes apparently initialized incorrectly.
            // The help dialogues for broadband calibration and spectral check where not shown in this cases.
            // Since ApplicationVolume is supposed to be larger then 1, this is solved with the workaround below.
            if (globalSettings.ApplicationVolume < 1)
            {
                globalSettings.HasBroadbandCalibrationSeen = false;
                globalSettings.HasSpectralCheckSeen = false;
                globalSettings.ApplicationVolume = 1;
                globalSettings.MasterVolume = 0;
            }

            if (globalSettings.EnableRemoteInterfaceHost)
            {
                ContainerManager.Resolve<IRemoteInterfaceHost>().Start();
            }
        }

        protected override void HostShell(IShellHostControl shellHost)
        {
            // Render mode comes from the settings and falls back to the default mode.
            var renderMode = _core.AppSettingsControl.AppSettingsHandler.GetEnumValue("UserInterface.RenderMode", RenderMode.Default);
            _logService.DebugFormat("Host shell with render mode {0}", renderMode);

            var windowPlacementSettings = new HostingWindowPlacementSettings(_logService, _core.AppSettingsControl.AppSettingsHandler);

            shellHost.Host(_shell, renderMode, windowPlacementSettings.AttachToWindow);

            // Resolved only after hosting, so exceptions raised before this point are just logged.
            ExceptionHandling = ContainerManager.Resolve<IExceptionHandling>();
            _logService.Info("Application started");
        }

        protected override bool DoCanInitiateApplicationShutdown()
        {
            // Request the shutdown from the application exit controller
            return ContainerManager.Resolve<IApplicationExit>().Close();
        }

        public override void StopApplication()
        {
            _logService.Info("Stopping Application");

            // A second copy that failed the singleton check must not overwrite the running copy's
            // settings.
            if (_singletonCheckSuccessfullyPassed)
            {
                _logService.Debug("Save settings");
                _core.SaveAppSettings();
            }
            // Settings are saved before the base disposes the container and the singleton handle.
            base.StopApplication();

            _logService.Info("Application stopped");
        }
        #endregion

        private void OnUnhandledUiException(object sender, DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            if (ExceptionHandling != null)
            {
                ExceptionHandling.ProcessUnhandledUIThreadException(sender, eventArgs);
            }
            else
            {
                _logService.Fatal("Unhandled UI exception occurred", eventArgs.Exception);
            }

            // Indicate that it has been handled to avoid a shutdown of the process.
            eventArgs.Handled = true;
        }

        private void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs eventArgs)
        {
            if (ExceptionHandling != null)
            {
                ExceptionHandling.ProcessUnhandledThreadException(sender, eventArgs);
            }
            else
            {
                // This event cannot stop termination; it can only record it, and the exception
                // object may be null.
                _logService.FatalFormat("Unhandled thread exception occurred{0}. Exception object: {1}", eventArgs.IsTerminating ? " while terminating" : string.Empty,
                    eventArgs.ExceptionObject != null ? eventArgs.ExceptionObject.ToString() : "No details available");
            }
        }
    }
}
