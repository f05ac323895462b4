namespace Norlebex.PhonemeTest.ApplicationServices.Settings
{
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Application-wide settings with change notification.
    /// </summary>
    public interface IGlobalSettings : INotifyPropertyChanged
    {
        CultureInfo Language { get; set; }

		#region Presentation settings

		IEnumerable<CultureInfo> SupportedLanguages { get; }

		#endregion Presentation settings

		#region sound settings

		/// <summary>
		/// Sound output levels and offsets applied to stimulus playback.
		/// </summary>
		int MaxSystemOutput { get; set; }

        int ApplicationAttenuation { get; set; }

        bool EnableSecondScreen { get; set; }

        /// <summary>
        /// Read only: whether a second screen is present.
        /// </summary>
        bool HasSecondScreen { get; }

        int GlobalVolumeOffset { get; set; }

		string ApplicationExportPath { get; set; }

		/// <summary>
		/// Selects the audiometer as sound output device.
		/// </summary>
		bool IsAuricalSoundOutputDevice { get; set; }

		bool IsSurroundSoundSystem { get; set; }

		/// <summary>
		/// Identifier of the selected audio output device.
		/// </summary>
		string AudioDeviceId { get; set; }

		/// <summary>
		/// Mixer volume and mute values for the system and the application.
		/// </summary>
		double MasterVolume { get; set; }

		double ApplicationVolume { get; set; }

		bool MasterMute { get; set; }

		bool ApplicationMute { get; set; }

		#endregion

		#region Distinction settings

		/// <summary>
		/// Makes every distinction sequence selectable.
		/// </summary>
		bool EnableAllDistinctionSequences { get; set; }

		#endregion


        bool EnableSupportLogConfiguration { get; set; }
		/// <summary>
		/// Defaults applied when a new test is started.
		/// </summary>
		bool StartTestsInTrainingModeDefault { get; set; }
		bool StartTestInShortModeDefault { get; set; }
		bool StartInSelfTestModeDefault { get; set; }
		bool ShowFeedbackInTrainingMode { get; set; }

		/// <summary>
		/// Tablet remote interface host and the port it listens on.
		/// </summary>
		bool EnableRemoteInterfaceHost { get; set; }
		int SecondScreenTabletPortNumber { get; set; }

		/// <summary>
		/// Records whether the user has already seen these calibration steps.
		/// </summary>
		bool HasBroadbandCalibrationSeen { get; set; }
		bool HasSpectralCheckSeen { get; set; }

		/// <summary>
		/// Determines if after a test the evaluation sheet should be shown.
		/// </summary>
		bool ShowPreviewResultsAfterTest { get; set; }

        #region Analytics

        /// <summary>
        /// Gets and sets the option to allow the anonymous reuse of application statistics.
        /// </summary>
        bool AnonymousStatisticsAllowed { get; set; }

		#endregion Analytics

		#region Calibration

		/// <summary>
		/// Stores the information about the point of time for the last calibration.
		/// </summary>
		string DateOfLastCalibration { get; set; }

		#endregion Calibration

		#region Instructions

		/// <summary>
		/// Records whether the initial instruction has been marked as seen.
		/// </summary>
		bool IsInitialInstructionHasBeenSeenChecked { get; set; }

		#endregion Instructions
    }
}
