/*
 * These tests check infrastructure start-up for a standalone run without a UI. Each test creates a
 * Core, and most compose a ContainerManager through Compose. Compose wraps the core so that
 * container configurator sections register nothing, which keeps WPF out of the composition. The
 * tests resolve services and check analytics defaults, the single-instance guard, settings
 * surviving from one start to the next, shipped translations, and a translation file that is
 * locked on first lookup. Using blocks dispose the container manager before the core. The settings
 * test depends on the second core reading what the first one saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Norlebex.Core.IoC;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Infrastructure;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Tracker;
using Norlebex.PhonemeTest.Infrastructure.Config;
using Norlebex.PhonemeTest.Infrastructure.Hosting;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Internal;
using Norlebex.PhonemeTest.Infrastructure.Localization;
using Norlebex.PhonemeTest.Infrastructure.Log;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Xunit;

namespace PhonemeTest.Infrastructure.Tests
{
    public class StartTests
    {
        [Fact]
        public void StandaloneCompositionResolvesTheApplicationServicesAndDomainFactories()
        {
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            using (var containerManager = Compose(core))
            {
                Assert.NotNull(containerManager.Resolve<IPatientManagementService>());
                Assert.NotNull(containerManager.Resolve<IGlobalSettings>());
                Assert.NotNull(containerManager.Resolve<IPatientFactory>());
                Assert.NotNull(containerManager.Resolve<ISessionFactory>());
                Assert.NotNull(containerManager.Resolve<IDetectionFactory>());
                // With the shipped configuration, the analytics provider offers no trackers.
                Assert.Empty(containerManager.Resolve<IAnalyticsProvider>().AvailableTrackers);
            }
        }

        [Fact]
        public void AnalyticsFileWithoutTrackerListOrGlobalConfigurationGivesNoTrackers()
        {
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            using (var containerManager = Compose(core))
            {
                var analyticsFile = Path.Combine(core.Environment.ConfigDirectory, "Analytics.xml");
                // A file holding only the root element is written into the core's config directory
                // after composition. The provider is resolved only once the file exists.
                File.WriteAllText(analyticsFile, "<AnalyticsConfiguration />");
                try
                {
                    Assert.Empty(containerManager.Resolve<IAnalyticsProvider>().AvailableTrackers);
                }
                finally
                {
                    // Deleted in finally so a failed assertion does not leave the file in the
                    // config directory for other tests.
                    File.Delete(analyticsFile);
                }
            }
        }

        [Fact]
        public void DefaultRegistrationOfTheCallerReplacesTheCoreRegistration()
        {
            var integrationContext = new IntegrationContext(IntegrationMode.RunningStandalone);
            // The integration context passed in the extra registration, not the one passed first,
            // must be what the container resolves.
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone),
                new DiContainerRegistration(typeof(IIntegrationContext), integrationContext, DiContainerRegistration.LifetimeType.ExternallyControlled)))
            {
                // Assert.Same demands the very instance registered with ExternallyControlled
                // lifetime, not an equal one.
                Assert.Same(integrationContext, core.CreateContainer().Resolve<IIntegrationContext>());
            }
        }

        [Fact]
        public void WithStatisticsNotAllowedTheNullTrackerIsHandedOutAndATimedTestHasNoScope()
        {
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            using (var containerManager = Compose(core))
            {
                // Turning off anonymous statistics must switch the provider to the null tracker
                // and make TestStarted return no scope.
                containerManager.Resolve<IGlobalSettings>().AnonymousStatisticsAllowed = false;
                Assert.IsType<NullAnalyticsTracker>(containerManager.Resolve<IAnalyticsProvider>().GetTracker(AnalyticsTrackerType.TestSession));
                Assert.Null(containerManager.Resolve<IAnalyticsSessionManager>().TestStarted("Detection", "Exact", false));
            }
        }

        [Fact]
        public void SecondStartIsRefusedWhileTheFirstRuns()
        {
            // The first registration succeeds and hands out a handle that keeps the instance
            // registered until disposed.
            Assert.True(ApplicationSingletonCheck.TryRegisterSingleInstance(out var first));
            using (first)
            {
                // While the first handle lives, a second registration fails and gives out null.
                Assert.False(ApplicationSingletonCheck.TryRegisterSingleInstance(out var second));
                Assert.Null(second);
            }

            // After the first handle is disposed, registration works again. The handle is disposed
            // at once so it does not block later runs.
            Assert.True(ApplicationSingletonCheck.TryRegisterSingleInstance(out var afterExit));
            afterExit.Dispose();
        }

        [Fact]
        public void ShutdownSavesTheSettingsTheNextStartReads()
        {
            // A fresh path on each run keeps a value saved by an earlier run from making the test
            // pass.
            var exportPath = "/export/" + Guid.NewGuid();
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            using (var containerManager = Compose(core))
            {
                containerManager.Resolve<IGlobalSettings>().ApplicationExportPath = exportPath;
                // Settings are saved explicitly before both objects are disposed; the second start
                // below must read them back.
                core.SaveAppSettings();
            }

            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            using (var containerManager = Compose(core))
            {
                Assert.Equal(exportPath, containerManager.Resolve<IGlobalSettings>().ApplicationExportPath);
            }
        }

        [Fact]
        public void ShippedTextsTranslateKeysOfTheViewsTheCodeAndTheEnumsAndAnUnknownKeyStaysInBrackets()
        {
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            {
                var texts = core.TranslationManager;
                // Keys from views, code and enums resolve to the shipped English texts.
                Assert.Equal("File", texts.Translate("PhonemeTest.UserInterface.Foundation.Menu.File"));
                Assert.Equal("Delete session", texts.Translate("PhonemeTest.UserInterface.PatientManagement.Workflows.DeleteSession.Title"));
                Assert.Equal("Phoneme Perception Test session", texts.Translate("PhonemeTest.ApplicationServices.Noah.SessionActionDescription"));
                Assert.Equal("Yes", texts.TranslateEnum(DetectionButtonType.Detected, EnumTranslationType.Normal));
                Assert.Equal("The program is already open. Use the open window.",
                    texts.TranslateEnum(BootstrapperMessages.StandaloneSingletonCheckWarning, EnumTranslationType.Description));
                // An unknown key comes back as the key itself in square brackets, not as an error.
                Assert.Equal("[PhonemeTest.UserInterface.NoSuchText]", texts.Translate("PhonemeTest.UserInterface.NoSuchText"));
            }
        }

        [Fact]
        public void TranslationFileLockedAtTheFirstLookupIsReadAtTheNextOne()
        {
            // A throwaway directory holds a single German translation file, so the provider reads
            // only this file for de-DE.
            var winTransDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var translationFile = Path.Combine(winTransDirectory.FullName, "Texts.de-DE.rwtxlf");
            File.WriteAllText(translationFile, "<xliff><trans-unit resname=\"Menu.File\"><target>Datei</target></trans-unit></xliff>");
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            {
                var texts = new WinTransTranslationProvider(core.LogManager.ResolveLogServiceForType(typeof(WinTransTranslationProvider)),
                    Norlebex.Core.Presentation.Infrastructure.LocalizationHelper.CreateTranslationProvider(core.Environment.GetLocalizationAssemblyNames()), winTransDirectory, 5, TimeSpan.FromMilliseconds(100));
                var german = CultureInfo.GetCultureInfo("de-DE");
                // Opening the file with FileShare.None locks it, so the first lookup fails with
                // IOException.
                using (new FileStream(translationFile, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Assert.Throws<IOException>(() => texts.TranslateByCulture("Menu.File", german));
                }
                // Once the lock is released the next lookup reads the file. A failed read is
                // therefore not cached as a missing text.
                Assert.Equal("Datei", texts.TranslateByCulture("Menu.File", german));
            }
            // The directory is removed only after the core is disposed.
            winTransDirectory.Delete(true);
        }

        private static ContainerManager Compose(Core core)
        {
            // Uses the dispatcher of the calling test thread and the wrapped core, so no WPF
            // configurator takes part.
            return ContainerManager.CreateContainer(new CoreWithoutUserInterface(core), new DispatcherAdapter(Dispatcher.CurrentDispatcher));
        }

        /// <summary>
        /// The core as built from the shipped files, with the UserInterface configurator section replaced by one
        /// that registers nothing: its Configure needs WPF (PresentationFramework: Selector, ItemsControl,
        /// ContentControl), which Mono does not have. The UserInterface connector still prepares the container.
        /// </summary>
        private sealed class CoreWithoutUserInterface : ICore, IConfigurationSectionsProvider
        {
            private readonly ICore _core;
            public CoreWithoutUserInterface(ICore core) { _core = core; }
            /// <summary>
            /// Every section implementing IContainerConfigurator is replaced by a new do-nothing
            /// configurator; all other sections pass through in their original order.
            /// </summary>
            public IEnumerable<ConfigurationSection> ConfigurationSections => _core.ConfigurationSectionsProvider.ConfigurationSections.Select(section => section is IContainerConfigurator ? new WpfFreeContainerConfigurator() : section);
            /// <summary>
            /// Returns the wrapper itself, so anything asking the core for its sections gets the
            /// filtered list.
            /// </summary>
            public IConfigurationSectionsProvider ConfigurationSectionsProvider => this;
            public IInfrastructureEnvironment Environment => _core.Environment;
            public IProductEnvironment ProductEnvironment => _core.ProductEnvironment;
            public IIntegrationContext IntegrationContext => _core.IntegrationContext;
            public IAppSettingsControl AppSettingsControl => _core.AppSettingsControl;
            public ILogManager LogManager => _core.LogManager;
            public ITranslationManager TranslationManager => _core.TranslationManager;
            public void SaveAppSettings() => _core.SaveAppSettings();
            public IDependencyInjectionContainer CreateContainer() => _core.CreateContainer();
        }

        private sealed class WpfFreeContainerConfigurator : ConfigurationSection, IContainerConfigurator
        {
            /// <summary>
            /// Registers nothing, whether or not it runs in Noah.
            /// </summary>
            public void Configure(bool isRunningInNoah, IContainerRegistration container) { }
        }
    }
}
