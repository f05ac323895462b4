/*
 * Registers the domain's realm, factories and serialization and export services with a container,
 * each as a singleton. The patient and session factories also get an initialization callback that
 * receives the built factory and the container. The callback resolves repositories from the
 * container and hands them to the factory's ConnectWith, so these factories are wired to storage
 * only through the container.
 */
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using Norlebex.PhonemeTest.Domain.Execution.TestSelection;
using Norlebex.PhonemeTest.Domain.Infrastructure;
using Norlebex.PhonemeTest.Domain.Serialization.Export;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Domain.SoundSystem;
using System.Configuration;

namespace Norlebex.PhonemeTest.Domain
{
    public class ContainerConfigurator: ConfigurationSection, IContainerConfigurator
    {
        public void Configure(IContainerRegistration container)
        {
            container.RegisterSingleton<IPhonemeTestRealm, PhonemeTestRealm>();
            // The lambda receives the factory instance first and the container second; it swaps
            // them to match the handler's parameter order.
            container.RegisterSingleton<IPatientFactory, PatientFactory>((o, c) => OnPatientFactoryInitialized(c, o));

            container.RegisterSingleton<ISessionFactory, SessionFactory>((o, c) => OnSessionFactoryInitialized(c, o));

            container.RegisterSingleton<ITestConditionsFactory, TestConditionsFactory>();
            container.RegisterSingleton<ITestSelectionFactory, TestSelectionFactory>();
            container.RegisterSingleton<IDetectionFactory, DetectionFactory>();
            container.RegisterSingleton<IDistinctionFactory, DistinctionFactory>();
            container.RegisterSingleton<IRecognitionFactory, RecognitionFactory>();
            container.RegisterSingleton<ISoundSystemCalibrationFactory, SoundSystemCalibrationFactory>();

            container.RegisterSingleton<IAppCompatibilityService, AppCompatibilityService>();
            // Session and session-template serialization both use the binary model-node
            // serializers; any consumer resolving these interfaces from this container gets these
            // implementations.
            container.RegisterSingleton<ISessionSerializationService, SessionModelNodeBinarySerializationService>();
            container.RegisterSingleton<ISessionTemplateConfigurationSerializationService, SessionTemplateConfigurationModelNodeBinarySerializationService>();
            container.RegisterSingleton<IPatientSerializationService, PatientSerializationService>();
            container.RegisterSingleton<ISessionResultExportService, SessionResultExportService>();
        }

        /// <summary>
        /// IPatientRepository and ISessionRepository must be resolvable from the container when
        /// this callback runs, since both are resolved here rather than injected.
        /// </summary>
        private static void OnPatientFactoryInitialized(IContainer container, PatientFactory patientFactory)
        {
            patientFactory.ConnectWith(container.Resolve<IPatientRepository>(), container.Resolve<ISessionRepository>());
        }

        private static void OnSessionFactoryInitialized(IContainer container, SessionFactory sessionFactory)
        {
            sessionFactory.ConnectWith(container.Resolve<ISessionRepository>());
        }
    }
}
