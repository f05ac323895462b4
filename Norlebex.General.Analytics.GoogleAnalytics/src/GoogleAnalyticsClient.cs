/*
 * Keeps one process-wide registry of trackers keyed by account ID, together with a global opt-out
 * switch. Creating a tracker returns the registered one for that account, or builds a new one,
 * enables it according to the current opt-out state and registers it. Changing opt-out enables or
 * disables every registered tracker. Registry access and status changes happen under a lock on the
 * dictionary. If a WPF application is running when the singleton is built, that application's exit
 * ends the sessions of all registered trackers.
 */
using Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics;
using System.Collections.Generic;

namespace Norlebex.General.Analytics.GoogleAnalytics
{
    public sealed class GoogleAnalyticsClient : IAnalyticsClient
    {
        private enum ClientStatus
        {
            Active,
            OptedOut
        }

        private static readonly GoogleAnalyticsClient ClientInstance = new GoogleAnalyticsClient();
        private readonly Dictionary<string, GoogleAnalyticsTracker> _trackers;
        /// <summary>
        /// Volatile so GetOptOut can read it without taking the lock that writers hold.
        /// </summary>
        private volatile ClientStatus _clientStatus;

        private GoogleAnalyticsClient()
        {
            _clientStatus = ClientStatus.Active;
            _trackers = new Dictionary<string, GoogleAnalyticsTracker>();

            // Without a current WPF application no exit hook is attached, and sessions are not
            // ended automatically.
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Exit += (sender, args) => EndAllSessions();
            }
        }

        public static GoogleAnalyticsClient Instance
        {
            get
            {
                return ClientInstance;
            }
        }

        public IAnalyticsTracker CreateTracker(string accountId)
        {
            return CreateTracker(CreateTrackerSettings(accountId));
        }

        public void SetOptOut(bool optOut)
        {
            lock (_trackers)
            {
                _clientStatus = (optOut ? ClientStatus.OptedOut : ClientStatus.Active);
                foreach (GoogleAnalyticsTracker tracker in _trackers.Values)
                {
                    tracker.SetEnabled(_clientStatus == ClientStatus.Active);
                }
            }
        }

        public bool GetOptOut()
        {
            return _clientStatus == ClientStatus.OptedOut;
        }

        public IAnalyticsTracker CreateTracker(GoogleAnalyticsTrackerSettings trackerSettings, bool autoSession = true)
        {
            lock (_trackers)
            {
                // A second request for the same account ID returns the first tracker; the new
                // settings and autoSession argument are ignored.
                if (!_trackers.ContainsKey(trackerSettings.AccountId))
                {
                    var tracker = new GoogleAnalyticsTracker(new CSharpAnalyticsFactory(), trackerSettings, autoSession);
                    // Enabling before registration lets an autoSession tracker start its session
                    // right away, unless the client is opted out.
                    tracker.SetEnabled(_clientStatus == ClientStatus.Active);
                    _trackers.Add(trackerSettings.AccountId, tracker);
                }
                return _trackers[trackerSettings.AccountId];
            }
        }

        public GoogleAnalyticsTrackerSettings CreateTrackerSettings(string accountId)
        {
            return new GoogleAnalyticsTrackerSettings(accountId);
        }

        public string DataFolderPath
        {
            get
            {
                return AppDataContractSerializer.FolderPath;
            }
            set
            {
                AppDataContractSerializer.FolderPath = value;
            }
        }

        private void EndAllSessions()
        {
            lock (_trackers)
            {
                foreach (var analyticsTracker in _trackers.Values)
                {
                    analyticsTracker.EndSession();
                }
            }
        }
    }
}
