/*
 * Adapts a library Google Analytics tracker to the application's tracker interface. The
 * constructor stores the configuration and services and creates the underlying tracker without
 * starting a session. Starting an application session first writes the environment and application
 * custom dimensions. Starting a test session also writes the current patient's gender and age
 * bracket, then opens a new session and sends the caller's event. The Track methods and
 * SetCustomDimension pass straight through to the wrapped tracker.
 */
using System;
using System.Globalization;
using System.Windows;
using Norlebex.General.Analytics;
using Norlebex.General.Analytics.GoogleAnalytics;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Factory;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Tracker
{
    public class GoogleAnalyticsTracker : Norlebex.PhonemeTest.ApplicationServices.Analytics.IAnalyticsTracker
    {
        private readonly AnalyticsTrackerType _trackerType;
        private readonly AnalyticsSessionLifetime _sessionLifetime;
        private readonly IIntegrationContext _integrationContext;
        private readonly IProductEnvironment _productEnvironment;
        private readonly IPatientManagementService _patientManagementService;
        private readonly ISoundMixerService _soundMixerService;
        private readonly IGlobalSettings _globalSettings;
        /// <summary>
        /// The wrapped library tracker; every tracking call in this class ends up here.
        /// </summary>
        private readonly Norlebex.General.Analytics.IAnalyticsTracker _analyticsTracker;
        private readonly GoogleTrackerConfiguration _trackerConfiguration;
        private readonly IAnalyticsTrackerFactory _analyticsTrackerFactory;
        private readonly IApplicationSettings _applicationSettings;

        public GoogleAnalyticsTracker(GoogleTrackerConfiguration trackerConfiguration, IAnalyticsTrackerFactory analyticsTrackerFactory,
            IApplicationSettings applicationSettings, IIntegrationContext integrationContext, IProductEnvironment productEnvironment, IPatientManagementService patientManagementService, ISoundMixerService soundMixerService,
            IGlobalSettings globalSettings)
        {
            _applicationSettings = applicationSettings;
            _integrationContext = integrationContext;
            _productEnvironment = productEnvironment;
            _patientManagementService = patientManagementService;
            _soundMixerService = soundMixerService;
            _globalSettings = globalSettings;
            _trackerConfiguration = trackerConfiguration;
            _analyticsTrackerFactory = analyticsTrackerFactory;
            _trackerType = trackerConfiguration.Type;
            _sessionLifetime = trackerConfiguration.SessionLifetime;
            // Must come after the assignments above, because CreateTracker reads
            // _analyticsTrackerFactory and _trackerConfiguration; false keeps the tracker from
            // opening a session on creation, so sessions begin only through the two Start methods.
            _analyticsTracker = CreateTracker(false);
        }

        public AnalyticsTrackerType Type
        {
            get { return _trackerType; }
        }

        public AnalyticsSessionLifetime SessionLifetime
        {
            get { return _sessionLifetime; }
        }

        public void StartNewApplicationSession()
        {
            // Dimensions are set before StartNewSession and before the Start_Session event, so
            // they are already in place when the session opens and its first event is sent.
            SetApplicationSessionCustomDimensions();

            _analyticsTracker.StartNewSession();
            _analyticsTracker.TrackEvent("Start_Session", "", null);
        }

        public void StartNewTestSession(string category, string action, string label)
        {
            SetApplicationSessionCustomDimensions();
            // Requires a current patient, because CurrentPatient and its PersonalData are
            // dereferenced directly.
            SetTestSessionCustomDimensions();

            _analyticsTracker.StartNewSession();
            _analyticsTracker.TrackEvent(category, action, label);
        }

        public void TrackScreenView(string screenName)
        {
            _analyticsTracker.TrackScreenView(screenName);
        }

        public void TrackException(Exception exception)
        {
            _analyticsTracker.TrackException(exception);
        }

        public void TrackEvent(string category, string action, string label = null, int? value = null)
        {
            _analyticsTracker.TrackEvent(category, action, label, value);
        }

        public ITimedEventScope TrackTimedEvent(bool isCompleted, string category, string action, string label = null)
        {
            return _analyticsTracker.TrackTimedEvent(category, action, label);
        }

        public void SetCustomDimension(int index, string value)
        {
            _analyticsTracker.SetCustomDimension(index, value);
        }

        private Norlebex.General.Analytics.IAnalyticsTracker CreateTracker(bool autoStartSession)
        {
            return _analyticsTrackerFactory.CreateGoogleTracker(_trackerConfiguration, autoStartSession);
        }

        private void SetApplicationSessionCustomDimensions()
        {
            // Numeric environment values are formatted with the invariant culture before being
            // sent as dimension strings.
            var numberOfScreens = EnvironmentInfo.NumberOfScreens.ToString(CultureInfo.InvariantCulture);
            var memoryMb = EnvironmentInfo.Memory.ToString(CultureInfo.InvariantCulture);
            var processorCount = EnvironmentInfo.ProcessorCount.ToString(CultureInfo.InvariantCulture);
            var os = EnvironmentInfo.OSVersion;
            var frameworkVersion = EnvironmentInfo.FrameworkVersion;
            var architecture = EnvironmentInfo.OSArchitecture;
            var integrationSystem = "Elroto";
            var appInstScenario = _productEnvironment.AppInstVariant.ToString();
            var appLanguage = _applicationSettings.Language.ToString();
            // Maps IsRunningStandalone to one of two fixed labels.
            var contextType = _integrationContext.IsRunningStandalone ? "Standalone" : "Noah";
            // Width and height are joined with " x ", so 1920 and 1080 give "1920 x 1080".
            var screenResolution = (SystemParameters.PrimaryScreenWidth).ToString() + " x " + SystemParameters.PrimaryScreenHeight;
            var outputDevice = _soundMixerService.GetSelectedOutputAudioDeviceName();
            var hasSecondScreen = _globalSettings.HasSecondScreen.ToString();

            // Indices 13 and 14 are left to test sessions, so an application session fills 1 to 12
            // and 15.
            SetCustomDimension(1, numberOfScreens);
            SetCustomDimension(2, os);
            SetCustomDimension(3, frameworkVersion);
            SetCustomDimension(4, memoryMb);
            SetCustomDimension(5, architecture);
            SetCustomDimension(6, processorCount);
            SetCustomDimension(7, integrationSystem);
            SetCustomDimension(8, appInstScenario);
            SetCustomDimension(9, appLanguage);
            SetCustomDimension(10, contextType);
            SetCustomDimension(11, screenResolution);
            SetCustomDimension(12, outputDevice);
            SetCustomDimension(15, hasSecondScreen);
        }

        private void SetTestSessionCustomDimensions()
        {
            var gender = _patientManagementService.CurrentPatient.PersonalData.Gender.ToString();
            // The age is bucketed before sending, so only a range leaves this method, never the
            // exact age.
            var age = GetAgeAnonymized(_patientManagementService.CurrentPatient.PersonalData.Age);

            SetCustomDimension(13, gender);
            SetCustomDimension(14, age);
        }
        
        private string GetAgeAnonymized(int age)
        {
            // Upper bounds are exclusive: 5 gives <6, 6 gives <12, 12 gives <18, 49 gives <50, 69
            // gives <70 and 70 gives >=70, while a negative age falls into <6.
            if (age < 6)
                return "<6";

            if (age < 12)
                return "<12";

            if (age < 18)
                return "<18";

            return age < 50 ? "<50" : (age < 70 ? "<70" : ">=70");
        }
    }
}
