/*
 * Builds the application's dependency registrations. Configure receives a container and a flag
 * telling whether the program runs inside Noah, and registers services, settings, sequence
 * controllers and state services, mostly as singletons. The flag chooses between two setups. In
 * Noah, each repository interface gets a Noah-backed class and the Noah communication services are
 * registered. Standalone, one PatientProvider serves all four repository interfaces. The flag also
 * picks the application initialization service. The class is also a System.Configuration section
 * whose required ConnectionString attribute it hands to the container as
 * IDataBaseConfigurationConfig.
 */
using static Norlebex.PhonemeTest.ApplicationServices.DatabaseConfiguration;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using System.Configuration;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Configuration;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Noah;
using Norlebex.NoahIntegration.Module;
using Norlebex.NoahIntegration.Module.Telvara;
using Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat;
using Norlebex.PhonemeTest.ApplicationServices.Fitting;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Domain.SoundSystem;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Reporting;

namespace Norlebex.PhonemeTest.ApplicationServices
{
    /// <summary>
    /// UnityConfigurationSection
    /// </summary>
    public class ContainerConfigurator : ConfigurationSection, IContainerConfigurator, IDataBaseConfigurationConfig
    {
        /// <summary>
        /// Attribute name used both in the ConfigurationProperty attribute and in the indexer
        /// lookup, so the two uses must stay equal.
        /// </summary>
        private const string ConnectionStringElementName = "ConnectionString";

        /// <summary>
        /// Configures the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="isRunningInNoah">if set to <c>true</c> [is running in noah].</param>
        public void Configure(IContainerRegistration container, bool isRunningInNoah)
        {

            // The concrete class is registered as a singleton, and the interface then maps to that
            // class with RegisterType. This two-step form recurs below wherever one class is
            // reached through more than one type.
            container.RegisterSingleton<SessionManagementService>();
            container.RegisterType<ISessionManagementService, SessionManagementService>();
            container.RegisterSingleton<ISessionTemplateConfigurationService, SessionTemplateConfigurationService>();
            container.RegisterSingleton<ISessionTemplateConfigurationSelectionService, SessionTemplateConfigurationSelectionService>();

            // The section object itself is the instance handed out for
            // IDataBaseConfigurationConfig, so whatever resolves that interface reads
            // ConnectionString from this loaded configuration section.
            container.RegisterSingletonInstance<IDataBaseConfigurationConfig>(this);
            container.RegisterSingleton<IDatabaseConfiguration, DatabaseConfiguration>();
            // Nested transactions are not supported => set usePatientProvider and sessionManager to false
            container.RegisterSingletonInstance<TransactionConfiguration>(
                new TransactionConfiguration(false));

            // Inside Noah, each repository interface gets its own Noah-specific class, and the
            // Noah factory, save strategies and journal entry factory are registered only in this
            // branch.
            if (isRunningInNoah)
            {
                // Repositories
                container.RegisterSingleton<IPatientRepository, NoahPatientRepository>();
                container.RegisterSingleton<ISessionRepository, NoahSessionRepository>();
                container.RegisterSingleton<IFittingRepository, NoahFittingRepository>();
                container.RegisterSingleton<IAudiogramRepository, NoahAudiogramRepository>();

                // Noah Model Communication Services
                container.RegisterSingleton<INoahFactory, Noah3Factory>();
                container.RegisterSingleton<INoahFactory, Noah3Factory>();
                container.RegisterSingleton<ISaveSessionActionStrategy, SaveSessionActionStrategy>();
                container.RegisterSingleton<ISaveNotesActionStrategy, SaveNotesActionStrategy>();
                container.RegisterSingleton<INoahJournalEntryFactory, NoahJournalEntryFactory>();
            }
            else
            {
                // Services
                container.RegisterSingleton<PatientProvider>();
                // Standalone, all four repository interfaces map to PatientProvider, which is
                // registered as a singleton just above, in the same two-step form as
                // SessionManagementService.
                container.RegisterType<IPatientRepository, PatientProvider>();
                container.RegisterType<ISessionRepository, PatientProvider>();
                container.RegisterType<IFittingRepository, PatientProvider>();
                container.RegisterType<IAudiogramRepository, PatientProvider>();
            }

            container.RegisterSingleton<IPatientManagementService, PatientManagementService>();
            container.RegisterSingleton<IPatientImportService, PatientImportService>();

            // FittingManagementService takes IFittingRepository, IAudiogramRepository,
            // IPatientManagementService and IDispatcher, so it receives whichever repositories the
            // branch above registered, Noah-backed or PatientProvider.
            container.RegisterSingleton<IFittingManagementService, FittingManagementService>();

            container.RegisterSingleton<IPublicDataSerializationService, PublicDataSerializationService>();
            container.RegisterSingleton<ITestResultsService, TestResultsService>();

            // Sound system
            container.RegisterSingleton<IConfigurationService, ConfigurationService>();
            container.RegisterSingleton<ISoundPlayerService, SoundPlayerService>();
            // Both mixer interfaces map to the one SoundMixerService singleton, as for
            // SessionManagementService.
            container.RegisterSingleton<SoundMixerService>();
            container.RegisterType<ISoundMixerService, SoundMixerService>();
            container.RegisterType<ISoundMixerServiceInternal, SoundMixerService>();

            // Both interfaces map to the one AuricalDevice singleton.
            container.RegisterSingleton<AuricalDevice>();
            container.RegisterType<IAuricalAccessService, AuricalDevice>();
            container.RegisterType<IAuricalDevice, AuricalDevice>();
            container.RegisterSingleton<IAuricalService, AuricalService>();
            container.RegisterSingleton<IAuricalSettings, AuricalSettings>();
            container.RegisterSingleton<IGlobalSettings, GlobalSettings>();
            container.RegisterSingleton<ISoundMixerSettings, SoundMixerSettings>();
            container.RegisterSingleton<ISoundSystemSettings, SoundSystemSettings>();
            container.RegisterSingleton<IUserInterfaceSettings, UserInterfaceSettings>();

            container.RegisterSingleton<IWorkflowWithBackgroundTaskContext, WorkflowWithBackgroundTaskContext>();

            container.RegisterSingleton<IPrintReportService, PrintReportService>();

            // Phoneme Test Run
            container.RegisterSingleton<ISoundSystemCalibrationSequenceControllerService, SoundSystemCalibrationSequenceControllerService>(RegisterSoundSystemCalibrationSequenceController);
            // Each sequence controller registration, like the calibration one just above, is
            // passed a static helper. The helper receives the controller and the container,
            // resolves ISoundPlayerSynchronizationService and registers the controller with it.
            container.RegisterSingleton<IDetectionSequenceControllerService, DetectionSequenceControllerService>(RegisterDetectionSequenceController);
            container.RegisterSingleton<IDistinctionSequenceControllerService, DistinctionSequenceControllerService>(RegisterDistinctionSequenceController);
            container.RegisterSingleton<IRecognitionSequenceControllerService, RecognitionSequenceControllerService>(RegisterRecognitionSequenceController);
            // The synchronization service resolved by the four helpers is registered here as a
            // singleton.
            container.RegisterSingleton<ISoundPlayerSynchronizationService, SoundPlayerSynchronizationService>();
            
            // Remote interface
            container.RegisterSingleton<IConnectionLinkService, ConnectionLinkService>();

            // General
            if (isRunningInNoah)
            {
                // Only one IApplicationInitialization is registered per run, chosen by the same
                // flag that selects the repositories.
                container.RegisterSingleton<IApplicationInitialization, NoahApplicationInitializationService>();
            }
            else
            {
                container.RegisterSingleton<IApplicationInitialization, StandaloneApplicationInitializationService>();
            }
            // The exit and exception services are each registered under two interfaces, both
            // mapping to one singleton.
            container.RegisterSingleton<ApplicationExitService>();
            container.RegisterType<IApplicationExit, ApplicationExitService>();
            container.RegisterSingleton<ExceptionHandlingService>();
            container.RegisterType<IExceptionHandling, ExceptionHandlingService>();

            // Two further interfaces of the same exception and exit classes, mapped with
            // RegisterType in the same two-step form used above.
            container.RegisterType<IExceptionHandlingService, ExceptionHandlingService>();
            container.RegisterType<IApplicationExitService, ApplicationExitService>();
            container.RegisterSingleton<ISaveLogfilesService, SaveLogfilesService>();

            // Remote interface

            container.RegisterSingleton<IApplicationStateService, ApplicationStateService>();
            // State services for recognition, distinction and detection, each registered as its
            // own singleton.
            container.RegisterSingleton<IRecognitionStateService, RecognitionStateService>();
            container.RegisterSingleton<IDistinctionStateService, DistinctionStateService>();
            container.RegisterSingleton<IDetectionStateService, DetectionStateService>();

            // Analytics
            container.RegisterSingleton<IAnalyticsEventTracker,AnalyticsEventTracker>();
            container.RegisterSingleton<IAnalyticsSessionManager,AnalyticsSessionManager>();

            container.RegisterSingleton<IHostingEnvironment,HostingEnvironment>();

        }
        /// <summary>
        /// Helper passed with the calibration controller registration; the three helpers below
        /// differ only in the controller type they take.
        /// </summary>
        private static void RegisterSoundSystemCalibrationSequenceController(SoundSystemCalibrationSequenceControllerService sequenceController, IContainer container)
        {
            // The service is fetched from the container passed to the helper rather than captured
            // from Configure, which lets the helper stay static.
            var soundPlayerService = container.Resolve<ISoundPlayerSynchronizationService>();
            soundPlayerService.RegisterSequenceController(sequenceController);
        }
        private static void RegisterDetectionSequenceController(DetectionSequenceControllerService sequenceController, IContainer container)
        {
            var soundPlayerService = container.Resolve<ISoundPlayerSynchronizationService>();
            soundPlayerService.RegisterSequenceController(sequenceController);
        }
        private static void RegisterDistinctionSequenceController(DistinctionSequenceControllerService sequenceController, IContainer container)
        {
            var soundPlayerService = container.Resolve<ISoundPlayerSynchronizationService>();
            soundPlayerService.RegisterSequenceController(sequenceController);
        }
        private static void RegisterRecognitionSequenceController(RecognitionSequenceControllerService sequenceController, IContainer container)
        {
            var soundPlayerService = container.Resolve<ISoundPlayerSynchronizationService>();
            soundPlayerService.RegisterSequenceController(sequenceController);
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <value>
        /// The connection string.
        /// </value>
        [ConfigurationProperty(ConnectionStringElementName, IsRequired = true)]
        public string ConnectionString
        {
            // The ConfigurationSection indexer returns the loaded attribute value. Because
            // IsRequired is true, System.Configuration reports an error when the section lacks the
            // attribute rather than returning null.
            get { return (string)this[ConnectionStringElementName]; }
        }
    }
}
