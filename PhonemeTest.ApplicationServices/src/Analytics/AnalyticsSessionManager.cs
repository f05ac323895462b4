/*
 * Turns application and test-session events into calls on analytics trackers, grouped by the
 * session lifetime each tracker reports. Each public method forwards to a private Evaluate method,
 * which returns early unless the settings allow anonymous statistics. It then sends the call to
 * the application-session trackers, the test-session trackers, or both. Test-session starts get a
 * category, action and label built from the session's test conditions and fitting group, and a
 * started test gets a timed event scope from the first test-session tracker only. Trackers are
 * looked up from the provider on every call, so no tracker state is held here.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using ITimedEventScope = Norlebex.General.Analytics.ITimedEventScope;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.Core.Collections;

namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
    public class AnalyticsSessionManager : IAnalyticsSessionManager
    {
        private readonly IAnalyticsProvider _analyticsProvider;
        private readonly IApplicationSettings _applicationSettings;

        public AnalyticsSessionManager(IAnalyticsProvider analyticsProvider,IApplicationSettings applicationSettings)
        {
            _analyticsProvider = Guard.ArgumentNotNull(analyticsProvider, nameof(analyticsProvider));
            _applicationSettings = Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));

            TrackUserOptIn();
        }

        public void ApplicationStarted() => EvaluateStartNewApplicationSession();

        public void ApplicationEnded() => EvaluateEndApplicationSession();

        public void CalibrationSoundPlayed(string soundType, string frequency) =>
            EvaluateApplicationSessionTrackCalibrationEvent("Calibration", soundType, frequency);

        public void ActualScreenChanged(string screenName) => EvaluateApplicationSessionTrackScreenView(screenName);

        public void TestSessionCreated(ISessionEnvelope session) => EvaluateTestSessionStartNewSession(session);

        public void TestSessionEnded(bool isSaved) => EvaluateEndTestSession(isSaved);

        public ITimedEventScope TestStarted(string testType, string testMode, bool isCompleted) =>
            EvaluateTestSessionTestStartedEvent(testType, testMode, isCompleted);

        public void UpdateTabletConnectionState(bool isConnected, string info) => EvaluateTestSessionTabletState(isConnected, info);

        //#################################################
        #region Client state change handlers
        //#################################################

        private void TrackUserOptIn()
        {
        }

        private void EvaluateStartNewApplicationSession()
        {
            // The setting is read on each call, so switching statistics off takes effect for the
            // next event without rebuilding the manager.
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;
            TrackersWithApplicationSessionLifetime.Foreach(t => t.StartNewApplicationSession());
        }

        private void EvaluateEndApplicationSession()
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;
            // Application-session trackers get End_Session with an empty label, while test-session
            // trackers get the save state instead.
            TrackersWithApplicationSessionLifetime.Foreach(t => t.TrackEvent("End_Session", ""));
        }

        private void EvaluateStartNewTestSession(string category, string action, string label = null)
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;
            TrackersWithTestSessionLifetime.Foreach(t => t.StartNewTestSession(category, action, label));
        }

        private void EvaluateEndTestSession(bool isSaved)
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;
            // The saved flag becomes the label of the End_Session event: true gives "Saved", false
            // gives "Discarded".
            var saveState = isSaved ? Saved : Discarded;
            TrackersWithTestSessionLifetime.Foreach(t => t.TrackEvent(EndSession, saveState));
        }

        private void EvaluateApplicationSessionTrackCalibrationEvent(string category, string action, string label = null)
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;
            TrackersWithApplicationSessionLifetime.Foreach(t => t.TrackEvent(category, action, label));
        }

        private void EvaluateApplicationSessionTrackScreenView(string screenName)
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;

            TrackersWithApplicationSessionLifetime.Foreach(t => t.TrackScreenView(screenName));
            // Screen views are the one event sent to both tracker groups.
            TrackersWithTestSessionLifetime.Foreach(t => t.TrackScreenView(screenName));
        }

        private ITimedEventScope EvaluateTestSessionTestStartedEvent(string testType, string testMode, bool isCompleted)
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return null;
            // Only the first test-session tracker times the test; null comes back when statistics
            // are off or no such tracker exists, so callers must allow for a null scope.
            var tracker = TrackersWithTestSessionLifetime.FirstOrDefault();
            return tracker?.TrackTimedEvent(isCompleted, testType, testMode);
        }

        private void EvaluateTestSessionStartNewSession(ISessionEnvelope session)
        {
            #region Default values
            var testCategory  = "Elroto_Start_Session";
            var testAction    = "Unaided";
            var testComment    = "";
            #endregion

            // Without test conditions the defaults stay: category "Elroto_Start_Session", action
            // "Unaided", empty comment.
            if (session?.Session?.TestConditions != null)
            {
                // Both branches clear the comment; only the action differs, "Aided" versus
                // "Unaided".
                if (session.Session.TestConditions.IsAided)
                {
                    testAction = "Aided";
                    testComment = "";
                }
                else
                {
                    testAction = "Unaided";
                    testComment = "";
                }
            }

            // A fitting group overrides whatever the test conditions chose: the category becomes
            // the manufacturer name plus "_Start_Session", and the action starts again at
            // "Unaided".
            if (session?.FittingGroup != null)
            {

                testCategory = session.FittingGroup.ManufacturerName + "_Start_Session";
                testAction = "Unaided";

                if (session.FittingGroup.Instruments != null)
                {
                    // Anything short of both sides being present gives "Aided_mon". For example,
                    // manufacturer "M" with left type "A" and right type "B" gives
                    // "M_Start_Session", "Aided_bin", "A B"; right only gives "Aided_mon" with
                    // comment " B", because the empty comment gains a leading space.
                    if (session.FittingGroup.Instruments.Left != null && session.FittingGroup.Instruments.Right != null)
                        testAction = "Aided_bin";
                    else
                        testAction = "Aided_mon";

                    if (session.FittingGroup.Instruments.Left != null)
                        testComment = session.FittingGroup.Instruments.Left.TypeName;
                    if (session.FittingGroup.Instruments.Right != null)
                        testComment += " " + session.FittingGroup.Instruments.Right.TypeName;
                }
            }
            // The statistics check happens inside this call, so the labels are built even when
            // statistics are off.
            EvaluateStartNewTestSession(testCategory, testAction, testComment);
        }

        private void EvaluateTestSessionTabletState(bool isConnected, string info)
        {
            if (!_applicationSettings.AnonymousStatisticsAllowed) return;
            // The info string is sent as the label of the Connect or Disconnect event.
            if (isConnected)
            {
                TrackersWithTestSessionLifetime.Foreach(t => t.TrackEvent(ConnectCommand, info));
            }
            else
            {
                TrackersWithTestSessionLifetime.Foreach(t => t.TrackEvent(DisconnectCommand, info));
            }
        }
        #endregion

        //#################################################
        #region helper methods
        //#################################################
        private const string Saved = "Saved";
        private const string Discarded = "Discarded";
        private const string EndSession = "End_Session";
        private const string ConnectCommand = "Connect";
        private const string DisconnectCommand = "Disconnect";

        /// <summary>
        /// The provider's AvailableTrackers is read again on every access, so a change in the
        /// provider's trackers is seen by the next event.
        /// </summary>
        private IEnumerable<IAnalyticsTracker> TrackersWithApplicationSessionLifetime =>
            _analyticsProvider.AvailableTrackers.Where(t => t.SessionLifetime == AnalyticsSessionLifetime.ApplicationSession);

        private IEnumerable<IAnalyticsTracker> TrackersWithTestSessionLifetime =>

            _analyticsProvider.AvailableTrackers.Where(t => t.SessionLifetime == AnalyticsSessionLifetime.TestSession);

        #endregion
    }
}
