/*
 * A read-write contract for the persisted user settings: every member is a get/set property except
 * SupportedLanguages, which is read-only, so callers read and change values directly and
 * persistence is left to the implementation.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure
{
	using System.Collections.Generic;
	using System.Globalization;
	using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;

	/// <summary>
	/// The persisted user settings of the application.
	/// </summary>
	public interface IApplicationSettings
	{
		CultureInfo Language { get; set; }

		/// <summary>
		/// Only readable here; nothing in this interface ties the value assigned to Language to the
		/// cultures in this list.
		/// </summary>
		IEnumerable<CultureInfo> SupportedLanguages { get; }

		int MaxSystemOutput { get; set; }

		int ApplicationAttenuation { get; set; }

		bool EnableSecondScreen { get; set; }

		int GlobalVolumeOffset { get; set; }

		string ApplicationExportPath { get; set; }

		bool IsAuricalSoundOutputDevice { get; set; }

		bool IsSurroundSoundSystem { get; set; }

		string AudioDeviceId { get; set; }

		double MasterVolume { get; set; }

		double ApplicationVolume { get; set; }

		bool MasterMute { get; set; }

		bool ApplicationMute { get; set; }

		bool EnableAllDistinctionSequences { get; set; }

		bool EnableSupportLogConfiguration { get; set; }

		bool StartTestsInTrainingModeDefault { get; set; }

		bool StartTestInShortModeDefault { get; set; }

		bool StartInSelfTestModeDefault { get; set; }

		bool ShowFeedbackInTrainingMode { get; set; }

		bool EnableRemoteInterfaceHost { get; set; }

		int SecondScreenTabletPortNumber { get; set; }

		bool HasBroadbandCalibrationSeen { get; set; }

		bool HasSpectralCheckSeen { get; set; }

		bool ShowPreviewResultsAfterTest { get; set; }

		bool AnonymousStatisticsAllowed { get; set; }

		/// <summary>
		/// Held as a string rather than a date, so any parsing and formatting is up to the
		/// implementation and its callers.
		/// </summary>
		string DateOfLastCalibration { get; set; }

		bool IsInitialInstructionHasBeenSeenChecked { get; set; }

		bool ShowPreparationScreenForDetection { get; set; }

		bool ShowPreparationScreenForDistinction { get; set; }

		bool ShowPreparationScreenForRecognition { get; set; }

		bool ShowEditConfigurationEntryPoint { get; set; }

		double AuricalVolume { get; set; }

		/// <summary>
		/// Typed with the enums from the imported Aurical namespace, one enum for each side.
		/// </summary>
		OutputTypeLeft AuricalOutputTypeLeft { get; set; }

		OutputTypeRight AuricalOutputTypeRight { get; set; }
	}
}
