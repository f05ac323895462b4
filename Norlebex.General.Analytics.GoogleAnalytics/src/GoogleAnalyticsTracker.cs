/*
 * Sends activities for one account through the library's measurement client, gated by two flags:
 * enabled, set from the owning client's opt-out state, and session started. The first session
 * start lazily starts the WPF auto-measurement with the configuration derived from the settings;
 * with autoSession, enabling alone starts a session. Track silently drops activities while the
 * tracker is disabled or outside a session, so anything reported before a session starts is lost.
 * Session transitions run under one lock, which is re-entered when SetEnabled calls
 * StartNewSession.
 */
using System;
using CSharpAnalytics;
using CSharpAnalytics.Activities;
using CSharpAnalytics.Protocols.Measurement;
using Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics;
using Norlebex.General.Analytics.GoogleAnalytics.Extensions;

namespace Norlebex.General.Analytics.GoogleAnalytics
{
    internal class GoogleAnalyticsTracker : IAnalyticsTracker
    {
        private readonly bool _autoSession;
        private readonly object _syncLock = new object();
        private volatile bool _enabled;
        private volatile bool _initialized;
        private volatile bool _sessionStarted;

        private readonly WpfAutoMeasurement _wpfAutoMeasurement;
        private readonly MeasurementAnalyticsClient _analyticsClient;
        private readonly GoogleAnalyticsTrackerSettings _trackerSettings;

        internal GoogleAnalyticsTracker(ICSharpAnalyticsFactory cSharpAnalyticsFactory, GoogleAnalyticsTrackerSettings trackerSettings, bool autoSession = true)
        {
            _wpfAutoMeasurement = cSharpAnalyticsFactory.CreateWpfAutoMeasurement(trackerSettings.AccountId);
            _trackerSettings = trackerSettings;
            _analyticsClient = _wpfAutoMeasurement.Client;
            _autoSession = autoSession;
        }

        public void StartNewSession()
        {
            lock (_syncLock)
            {
                if (!_enabled)
                {
                    return;
                }

                if (!_initialized)
                {
                    Initialize();
                }

                // Starting while a session is open first sends an End event with the end-session
                // flag, then a new Start.
                if (_sessionStarted)
                {
                    EndSession();
                }

                _sessionStarted = true;
                // The flag must be set before tracking, because Track drops anything sent outside
                // a session.
                Track(new EventActivity("Start", "Session"));
            }
        }

        public void TrackScreenView(string screenName)
        {
            Track(new ScreenViewActivity(screenName));
        }

        public void TrackException(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            // Sends the exception's ToString text, which includes its type, message and stack
            // trace.
            Track(new ExceptionActivity(Convert.ToString(exception)));
        }

        public void TrackEvent(string category, string action, string label, int? value)
        {
            // EventActivity takes action before category, so the arguments are passed in a
            // different order from this method's signature.
            Track(new EventActivity(action, category, label, value));
        }

        public ITimedEventScope TrackTimedEvent(string category, string action, string label = null)
        {
            var timedActivity = new AutoTimedEventActivity(category, action, label);
            // Nothing is sent until Complete is called on the returned scope.
            return new GoogleTimedEventScope(this, timedActivity);
        }

        public void SetCustomDimension(int index, string value)
        {
            _analyticsClient.SetCustomDimension(index, value);
        }

        internal void SetEnabled(bool enabled)
        {
            lock (_syncLock)
            {
                _enabled = enabled;
                // Only enabling starts a session here. Disabling leaves _sessionStarted set, so
                // re-enabling later resumes that session without a new Start event.
                if (_autoSession && _enabled && !_sessionStarted)
                {
                    StartNewSession();
                }
            }
        }

        internal void EndSession()
        {
            lock (_syncLock)
            {
                if (!_enabled || !_sessionStarted)
                {
                    return;
                }
                // The End event is tracked before clearing the flag, because Track would drop it
                // afterwards.
                Track(new EventActivity("End", "Session"), true);
                _sessionStarted = false;
            }
        }

        internal void TrackTimedEvent(AutoTimedEventActivity timedActivity)
        {
            Track(timedActivity);
        }

        internal bool IsEnabled
        {
            get
            {
                return _enabled;
            }
        }

        internal bool IsInitialized
        {
            get
            {
                return _initialized;
            }
        }

        internal bool IsSessionStarted
        {
            get
            {
                return _sessionStarted;
            }
        }

        #region Private

        private void Track(MeasurementActivity measurementActivity, bool endSession = false)
        {
            if (!_enabled || !_sessionStarted)
            {
                return;
            }
            _analyticsClient.Track(measurementActivity, endSession);
        }

        private void Initialize()
        {
            lock (_syncLock)
            {
                if (!_enabled || _initialized)
                {
                    return;
                }

                _wpfAutoMeasurement.Start(_trackerSettings.GetMeasurementConfiguration(), _trackerSettings.LaunchKind, _trackerSettings.UploadInterval);
                // The flag is set only after Start returns, so if Start throws it stays false and
                // the next session start tries again.
                _initialized = true;
            }
        }

        #endregion
    }
}
