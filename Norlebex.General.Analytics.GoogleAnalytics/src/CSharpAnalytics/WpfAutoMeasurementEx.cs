/*
 * Adapts the library's WPF auto-measurement so its saved state goes through
 * AppDataContractSerializer under file names suffixed with the tracker ID. This lets several
 * trackers keep separate files in one data folder. It also stops the library's requester when the
 * WPF application exits.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using CSharpAnalytics;

namespace Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics
{
	internal class WpfAutoMeasurementEx : WpfAutoMeasurement
	{
		private readonly string _trackerId;

		internal WpfAutoMeasurementEx(string trackerId)
		{
			// Empty IDs are rejected as well as null, since the ID becomes part of every file
			// name.
			if (string.IsNullOrEmpty(trackerId))
			{
				throw new ArgumentNullException("trackerId", "Tracker ID must have a value");
			}
			_trackerId = trackerId;
		}

		protected override void HookEvents()
		{
			Application.Current.Exit += OnApplicationExit;
		}

		protected override void UnhookEvents()
		{
			Application.Current.Exit -= OnApplicationExit;
		}

		protected override Task<T> Load<T>(string name)
		{
			return AppDataContractSerializer.Restore<T>(AppendTrackerId(name), false);
		}

		protected override Task Save<T>(T data, string name)
		{
			return AppDataContractSerializer.Save(data, AppendTrackerId(name));
		}

		#region Private

		private void OnApplicationExit(object sender, EventArgs eventArgs)
		{
			// Detaches this handler before stopping the library's requester.
			UnhookEvents();
			StopRequester();
		}

		private string AppendTrackerId(string fileName)
		{
			// Example: "Visitor.xml" with tracker "UA-1-1" becomes "Visitor-UA-1-1.xml"; a name
			// without extension such as "Session" becomes "Session-UA-1-1".
			var filename = string.Format("{0}-{1}", Path.GetFileNameWithoutExtension(fileName), FormatForFilename(_trackerId));
			return Path.HasExtension(fileName) ? Path.ChangeExtension(filename, Path.GetExtension(fileName)) : filename;
		}

		private string FormatForFilename(string trackerId)
		{
			// Trim removes invalid file-name characters only at the ends of the ID; characters
			// inside it are kept.
			return trackerId.Trim(Path.GetInvalidFileNameChars());
		}

		#endregion
	}
}
