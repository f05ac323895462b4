/*
 * Core builds the shared start-up services and hands them to the rest of the application through a
 * dependency injection container. Create sets up trace output, checks its arguments, loads the
 * environment and makes sure the settings and log directories exist before the constructor starts
 * loading the configuration files. App settings, the log manager and the translation manager are
 * each built on first access and then cached. CreateContainer builds one root container on its
 * first call and returns a new child of it on every call. Disposable services are collected as
 * they are created and released together by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Configuration;
using Norlebex.Core.IoC;
using Norlebex.Core.Logging;
using Norlebex.Core.Logging.Config;
using Norlebex.Core.Logging.Infrastructure;
using Norlebex.Core.Presentation.Infrastructure;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Registry;
using Norlebex.Core.Settings;
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.Infrastructure.Config;
using Norlebex.PhonemeTest.Infrastructure.Connectors;
using Norlebex.PhonemeTest.Infrastructure.Internal;
using Norlebex.PhonemeTest.Infrastructure.Localization;
using Norlebex.PhonemeTest.Infrastructure.Log;
using IDependencyInjectionContainer = Norlebex.Core.IoC.IDependencyInjectionContainer;

namespace Norlebex.PhonemeTest.Infrastructure
{
    /// <summary>
    /// This class represents the start environment. It initializes the different core services which all other application components may need.
    /// </summary>
    public sealed class Core : ICore, IDisposable
    {
        /// <summary>
        /// Name of the folder under BrandApplicationDataDirectory that holds translation files; it
        /// changes how translations are built only when it exists.
        /// </summary>
        private const string DefaultWinTransSubDirectory = "WinTrans";

        /// <summary>
        /// Null until GetOrCreateLogManager runs; after that the same instance is returned and it
        /// is disposed together with Core.
        /// </summary>
        private LogManager _logManager;
        private IAppSettingsControl _appSettingsControl;
        private ITranslationManager _translationManager;
        private IDependencyInjectionContainer _coreContainer;
        /// <summary>
        /// Applied in CreateContainer after the core registrations; AddDefaultRegistration can
        /// append to it only until the root container exists.
        /// </summary>
        private readonly List<DiContainerRegistration> _defaultRegistrations;
        private readonly MultiDisposer _disposer = new MultiDisposer();
        /// <summary>
        /// Wraps the dispatcher of the thread that constructs Core and is later handed to
        /// WinTransFileWatcher.
        /// </summary>
        private readonly DispatcherAdapter _dispatcher;

        private Core(IInfrastructureEnvironment infrastructureEnvironment, IProductEnvironment productEnvironment, IIntegrationContext integrationContext, params DiContainerRegistration[] defaultRegistrations)
        {
            Environment = infrastructureEnvironment;
            ProductEnvironment = productEnvironment;
            IntegrationContext = integrationContext;
            // ToList copies the params array, so later calls to AddDefaultRegistration do not
            // write into the caller's array.
            _defaultRegistrations = defaultRegistrations.ToList();

            // StartLoading begins reading the startup files at construction, before anything asks
            // for ConfigurationSectionsProvider.
            var configurationSettings = new ParallelConfigurationSettingsProvider(Environment.GetApplicationStartupFiles()).StartLoading();
            ConfigurationSectionsProvider = configurationSettings;

            ScheduleDisposeOnDispose(configurationSettings);

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so that thread's
            // dispatcher is the one used for translation file updates.
            _dispatcher = new DispatcherAdapter(global::System.Windows.Threading.Dispatcher.CurrentDispatcher);
        }

        public static Core Create(IIntegrationContext integrationContext, params DiContainerRegistration[] defaultRegistrations)
        {
            // Runs before the argument checks, so the trace settings apply even when Create
            // throws.
            SetupTraceSystemDiagnostics();

            Guard.ArgumentNotNull(integrationContext, "integrationContext");
            Guard.ArgumentNotNull(defaultRegistrations, "defaultRegistrations");

            var infrastructureEnvironment = InfrastructureEnvironment.Load();
            var productEnvironment = new ProductEnvironment(infrastructureEnvironment);

            // Both directories are created here, before any settings are loaded or log files
            // written.
            EnsureDirectoryExists(infrastructureEnvironment.GetApplicationSettingsDirectory());

            EnsureDirectoryExists(infrastructureEnvironment.GetLogDirectory());

            return new Core(infrastructureEnvironment, productEnvironment, integrationContext, defaultRegistrations);
        }

        public void AddDefaultRegistration(DiContainerRegistration diContainerRegistration)
        {
            Guard.ArgumentNotNull(diContainerRegistration, "DiContainerRegistration");

            // Once the root container exists, it has already consumed the defaults, so a later
            // addition could never take effect and is rejected.
            if (_coreContainer != null)
            {
                throw new InvalidOperationException("Default registrations can only be set before the creation of the first child container");
            }
            _defaultRegistrations.Add(diContainerRegistration);
        }

        #region ICore Members

        public IInfrastructureEnvironment Environment { get; private set; }

        public IProductEnvironment ProductEnvironment { get; private set; }

        public IIntegrationContext IntegrationContext
        {
            get; private set;
        }

        public IAppSettingsControl AppSettingsControl
        {
            get
            {
                // The first access builds the control and loads the file; every later access
                // returns the same instance.
                if (_appSettingsControl == null)
                {
                    var appSettingsFileName = GetAppSettingsFileName();

                    _appSettingsControl = AppSettingsControlFactory.Create(new AppSettingsEncryptionProvider(), new CachingEnumConversionProvider());

                    _appSettingsControl.LoadWithBackupStrategy(appSettingsFileName);
                }
                return _appSettingsControl;
            }
        }

        public IConfigurationSectionsProvider ConfigurationSectionsProvider { get; private set; }

        public void SaveAppSettings()
        {
            // If AppSettingsControl was never read, nothing was loaded and nothing is written.
            if (_appSettingsControl != null)
            {
                string appSettingsFileName = GetAppSettingsFileName();
                _appSettingsControl.Save(appSettingsFileName);
            }
        }

        /// <summary>
        /// Goes through GetOrCreateLogManager so CreateContainer and callers share one instance.
        /// </summary>
        public ILogManager LogManager { get { return GetOrCreateLogManager(); } }

        public ITranslationManager TranslationManager
        {
            get
            {
                if (_translationManager == null)
                {
                    var localizationAssemblyNames = Environment.GetLocalizationAssemblyNames();
                    // The resource-based provider is built in every case; the WinTrans provider,
                    // when used, wraps it.
                    var resourceBasedTranslationProvider = LocalizationHelper.CreateTranslationProvider(localizationAssemblyNames);

                    string winTransFilePath = Path.Combine(Environment.BrandApplicationDataDirectory, DefaultWinTransSubDirectory);
                    DirectoryInfo winTransDirectory = new DirectoryInfo(winTransFilePath);

                    var fileChangeDetected = false;
                    ITranslationProviderControl translationProvider = resourceBasedTranslationProvider;
                    // Only when the WinTrans folder exists is the provider wrapped and the file
                    // watcher path chosen.
                    if (winTransDirectory.Exists)
                    {
                        //// register a file watcher which ensures that also changes on translation files which are no at the file system at startup are applied
                        var logService = LogManager.ResolveLogServiceForType(typeof(WinTransTranslationProvider));
                        fileChangeDetected = true;
                        var fileRetryToWaitIfLocked = TimeSpan.FromMilliseconds(100);
                        translationProvider = new WinTransTranslationProvider(logService, resourceBasedTranslationProvider, winTransDirectory, 5, fileRetryToWaitIfLocked);
                    }

                    var enumLocalizationKeyProvider = new EnumLocalizationKeyProvider();

                    var translationManager = new TranslationManager(translationProvider, enumLocalizationKeyProvider);

                    // With the folder, the manager built above is wrapped in a WinTransFileWatcher
                    // bound to _dispatcher and its TranslationManager is kept; without it, a new
                    // TranslationManager over the resource provider is stored.
                    _translationManager = fileChangeDetected ? new WinTransFileWatcher(translationManager, winTransDirectory, _dispatcher).TranslationManager
                                                             : new TranslationManager(translationProvider, new EnumLocalizationKeyProvider());
                }
                return _translationManager;
            }
        }

        public IDependencyInjectionContainer CreateContainer()
        {
            // The root container and all its registrations are built only on the first call.
            if (_coreContainer == null)
            {
                // As a prerequisite, create a log-manager early because some components require a log service to be resolved.
                var logManager = GetOrCreateLogManager();

                _coreContainer = DependencyInjectionContainerFactory.CreateDependencyInjectionContainer();
                // Only the root container is disposed with Core; the child containers returned
                // below are not tracked here.
                ScheduleDisposeOnDispose(_coreContainer);

                _coreContainer.RegisterNamedDependencyAttribute<NamedDependencyAttribute>(a => a.InstanceName);
                // Service names for LogServiceNameAttribute come from CreateLogServiceName.
                _coreContainer.RegisterTypeBasedDependencyAttribute<LogServiceNameAttribute>(CreateLogServiceName);

                _coreContainer.RegisterExternallyControlledInstance<ILogManager>(logManager);
                _coreContainer.RegisterNamedInitializationMapping<ILogService, NamedLogService>();

                _coreContainer.RegisterExternallyControlledInstance(Environment);
                _coreContainer.RegisterExternallyControlledInstance(ProductEnvironment);
                _coreContainer.RegisterExternallyControlledInstance<ICore>(this);
                // Reading AppSettingsControl and, below, TranslationManager forces their lazy
                // creation, so both exist before the first container is handed out.
                _coreContainer.RegisterExternallyControlledInstance(AppSettingsControl);
                _coreContainer.RegisterExternallyControlledInstance(IntegrationContext);
                
                _coreContainer.RegisterExternallyControlledInstance(TranslationManager);

                _coreContainer.RegisterSingleton<IRegistry, RegistryWrapper>();

                // Outside defaults are registered after the core components, so they replace them.
                foreach (var diContainerRegistration in _defaultRegistrations)
                {
                    // Any lifetime other than ExternallyControlled is registered as a singleton
                    // instance.
                    if (diContainerRegistration.Lifetime == DiContainerRegistration.LifetimeType.ExternallyControlled)
                    {
                        _coreContainer.RegisterExternallyControlledInstance(diContainerRegistration.Type, diContainerRegistration.Instance);
                    }
                    else
                    {
                        _coreContainer.RegisterSingletonInstance(diContainerRegistration.Type, diContainerRegistration.Instance);
                    }
                }

                // Do not register other core components here to avoid overriding the defaults from outside!

                foreach (var section in ConfigurationSectionsProvider.ConfigurationSections)
                {
                    var corePreparer = section as ICoreContainerPreparer;
                    if (corePreparer != null)
                    {
                        corePreparer.PrepareCoreContainer(_coreContainer);
                    }
                }
            }
            // Each call returns a new child, so child registrations stay apart while all children
            // share the root's instances.
            return _coreContainer.CreateChildContainer();
        }
        #endregion

        /// <summary>
        /// On the first call the log configuration section is read from the log config file and
        /// applied to the facilities before the LogManager is built on them.
        /// </summary>
        private LogManager GetOrCreateLogManager()
        {
            if (_logManager == null)
            {
                var logFilesDirectory = Environment.GetLogDirectory();

                var logFacilitiesManager = new LogFacilitiesManager(logFilesDirectory, new CategoryNameAdjuster());

                var logfileName = Environment.GetLogConfigFileName();
                var logConfigurationSection = ConfigManager.GetSection<LogConfigurationSection>(logfileName, Constants.LogConfigurationSectionName);
                logConfigurationSection.Configure(logFacilitiesManager);

                _logManager = new LogManager(logFacilitiesManager);

                ScheduleDisposeOnDispose(_logManager);

            }
            return _logManager;
        }

        private void ScheduleDisposeOnDispose(IDisposable toDispose)
        {
            // Rejects null so the disposer never holds an empty entry.
            Guard.ArgumentNotNull(toDispose, "toDispose");
            _disposer.Add(toDispose);
        }

        #region Internal Helpers

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed in builds without DEBUG. It
        /// launches the debugger only when a single instance named BreakOnPhonemeTestLaunch exists.
        /// </summary>
        [Conditional("DEBUG")]
        private static void BreakIntoDebugger()
        {
            if (SingleInstance.SingleInstanceExists("BreakOnPhonemeTestLaunch"))
            {
                Debugger.Launch();
            }
        }

        [Conditional("DEBUG")]
        private static void SetupDebugSystemDiagnostics()
        {
            // Flushes debug output after each write and turns off the assertion dialog of the
            // default listeners.
            Debug.AutoFlush = true;

            foreach (var listener in Debug.Listeners.OfType<DefaultTraceListener>())
            {
                listener.AssertUiEnabled = false;
            }
        }

        private static void SetupTraceSystemDiagnostics()
        {
            // Trace output is flushed after each write, and failed asserts on the default
            // listeners no longer show a dialog that would block start-up.
            Trace.AutoFlush = true;

            foreach (var listener in Trace.Listeners.OfType<DefaultTraceListener>())
            {
                listener.AssertUiEnabled = false;
            }
        }

        private static void EnsureDirectoryExists(string directoryToCheck)
        {
            // Directory.CreateDirectory also creates missing parent folders.
            if (!Directory.Exists(directoryToCheck))
            {
                Directory.CreateDirectory(directoryToCheck);
            }
        }

        private string GetAppSettingsFileName()
        {
            var appSettingsDirectory = Environment.GetApplicationSettingsDirectory();
            // The same path is used to load and to save, so both always use the same app.settings
            // file in the settings directory.
            return Path.Combine(appSettingsDirectory, "app.settings");
        }

        private static string CreateLogServiceName(LogServiceNameAttribute logServiceNameAttribute, Type type)
        {
            // If ExplicitName is null or "", the name comes from type.AsLogCategory(); if
            // ExplicitName is "Audio", the name is "Audio".
            return string.IsNullOrEmpty(logServiceNameAttribute.ExplicitName) ? type.AsLogCategory() : logServiceNameAttribute.ExplicitName;
        }

        #endregion

        public void Dispose()
        {
            // Clear empties the list after disposal, so a repeated Dispose finds nothing
            // collected.
            _disposer.Dispose();
            _disposer.Clear();
        }
    }
}
