/*
 * Builds and hands out the application's analytics trackers. Construction reads the global
 * analytics switch. When that switch is on, the provider sets the shared Google Analytics client's
 * opt-out flag and data folder, then creates a GoogleAnalyticsTracker for each enabled Google
 * tracker configuration, passing on the settings, environment, patient and sound services those
 * trackers read for their custom dimensions. Callers ask GetTracker for a tracker by type and
 * always receive an object: a do-nothing NullAnalyticsTracker when no matching tracker exists or
 * the user has not allowed anonymous statistics.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Collections;
using Norlebex.General.Analytics.GoogleAnalytics;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Factory;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Tracker;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics
{
    public class AnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// Filled only by CreateTrackers during construction; it stays empty when analytics is
        /// switched off globally.
        /// </summary>
        private readonly List<IAnalyticsTracker> _trackers = new List<IAnalyticsTracker>();
        private readonly IGlobalSettings _globalSettings;
        private readonly IProductEnvironment _productEnvironment;
        private readonly IApplicationSettings _applicationSettings;
        private readonly IIntegrationContext _integrationContext;
        private readonly IEnvironment _userInterfaceEnvironment;
        private readonly IAnalyticsTrackerFactory _analyticsTrackerFactory;
        private readonly IAnalyticsConfigurationProvider _analyticsConfigurationProvider;
        private readonly ISoundMixerService _soundMixerService;
        private readonly IPatientManagementService _patientManagementService;

        public AnalyticsProvider(IApplicationSettings applicationSettings,
            IIntegrationContext integrationContext,
            IEnvironment userInterfaceEnvironment,
            IAnalyticsConfigurationProvider analyticsConfigurationProvider,
            IAnalyticsTrackerFactory analyticsTrackerFactory,
            IProductEnvironment productEnvironment,
            IPatientManagementService patientManagementService,
            ISoundMixerService soundMixerService,
            IGlobalSettings globalSettings)
        {
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _productEnvironment = Guard.ArgumentNotNull(productEnvironment, "productEnvironment");
            _applicationSettings = Guard.ArgumentNotNull(applicationSettings, "applicationSettings");
            _analyticsConfigurationProvider = Guard.ArgumentNotNull(analyticsConfigurationProvider, "analyticsConfigurationProvider");
            _analyticsTrackerFactory = Guard.ArgumentNotNull(analyticsTrackerFactory, "analyticsTrackerFactory");
            _integrationContext = Guard.ArgumentNotNull(integrationContext, "integrationContext");
            _userInterfaceEnvironment = Guard.ArgumentNotNull(userInterfaceEnvironment, "userInterfaceEnvironment");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");
            _soundMixerService = Guard.ArgumentNotNull(soundMixerService, "soundMixerService");

            // The whole setup runs inside the constructor, so every injected dependency must
            // already be assigned above this call.
            InitializeProvider();
        }

        public IEnumerable<IAnalyticsTracker> AvailableTrackers
        {
            get
            {
                // AnonymousStatisticsAllowed is read on every access, so the created trackers are
                // hidden whenever the setting is false at that moment and become visible again
                // when it is true.
                return _applicationSettings.AnonymousStatisticsAllowed ? _trackers : Enumerable.Empty<IAnalyticsTracker>();
            }
        }

        public IAnalyticsTracker GetTracker(AnalyticsTrackerType trackerType)
        {
            // If two enabled configurations share a type, the first one in configuration order is
            // returned.
            var tracker = AvailableTrackers.FirstOrDefault(t => t.Type == trackerType);

            // Never returns null; a missing type yields a no-op tracker that still reports the
            // requested type.
            return tracker ?? new NullAnalyticsTracker(trackerType);
        }

        private void InitializeProvider()
        {
            // With no configuration file the default GlobalConfiguration has IsAnalyticsEnabled
            // false, so nothing below runs and every GetTracker call returns a
            // NullAnalyticsTracker.
            if (!_analyticsConfigurationProvider.GlobalConfiguration.IsAnalyticsEnabled)
                return;

            // The shared client receives its opt-out flag and data folder before CreateTrackers
            // runs, and the trackers are then created through that same client.
            SetOptOut();
            SetDataFolderPath();
            CreateTrackers();
        }

        private void SetOptOut()
        {
            GoogleAnalyticsClient.Instance.SetOptOut(!_applicationSettings.AnonymousStatisticsAllowed);
        }

        private void SetDataFolderPath()
        {
            GoogleAnalyticsClient.Instance.DataFolderPath = _userInterfaceEnvironment.AnalyticsDataFolder;
        }

        private void CreateTrackers()
        {
            // Configurations with IsEnabled false are filtered out here and get no tracker at all.
            var enabledGoogleTrackerConfigurations = _analyticsConfigurationProvider.GoogleTrackerConfigurations.Where(tc => tc.IsEnabled);

            enabledGoogleTrackerConfigurations.Foreach(tc => _trackers.Add(CreateGoogleTracker(tc)));
        }

        private IAnalyticsTracker CreateGoogleTracker(GoogleTrackerConfiguration trackerConfiguration)
        {
            return new GoogleAnalyticsTracker(trackerConfiguration, _analyticsTrackerFactory, _applicationSettings,
                                              _integrationContext, _productEnvironment, _patientManagementService, _soundMixerService, _globalSettings);
        }
    }
}
