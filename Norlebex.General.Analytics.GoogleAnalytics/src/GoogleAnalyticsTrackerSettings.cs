/*
 * Holds a tracker's configuration: a required non-empty account ID fixed at construction, plus
 * settable application name, version, SSL, IP anonymizing, launch kind and upload interval.
 */
using System;

namespace Norlebex.General.Analytics.GoogleAnalytics
{
	public class GoogleAnalyticsTrackerSettings
	{
		readonly string _accountId;

		public GoogleAnalyticsTrackerSettings(string accountId)
		{
			if (String.IsNullOrEmpty(accountId))
			{
				throw new ArgumentNullException("accountId");
			}
			_accountId = accountId;
			// Defaults are version 0.0 and a five-second upload interval; other properties keep
			// their type defaults.
			ApplicationVersion = new Version();
			UploadInterval = TimeSpan.FromSeconds(5.0);
		}

		public string AccountId
		{
			get
			{
				return _accountId;
			}
		}

		public string ApplicationName
		{
			get;
			set;
		}

		public Version ApplicationVersion
		{
			get;
			set;
		}

		public bool AnonymizeIp
		{
			get;
			set;
		}

		public bool UseSsl
		{
			get;
			set;
		}

		public TimeSpan UploadInterval
		{
			get;
			set;
		}

		public string LaunchKind
		{
			get;
			set;
		}
	}
}
