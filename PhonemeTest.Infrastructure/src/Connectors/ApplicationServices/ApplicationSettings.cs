/*
 * Exposes the user-editable application settings as typed properties backed by an app-settings
 * handler. Every getter reads through the handler on each call, passing a default value, and every
 * setter writes straight back. Nothing is cached here except the list of supported languages. That
 * list is built once in the constructor from the environment. The current language combines a
 * stored value, the installation language and the UI culture. Some keys carry a section prefix
 * such as GlobalConfiguration or SoundSystemConfiguration and others are bare; the key strings,
 * not the property names, decide where values are stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Norlebex.Core.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices
{
    internal class ApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// AppSettingsHandler is fetched from this control on every access rather than being held
        /// in a field.
        /// </summary>
        private readonly IAppSettingsControl _appSettingsControl;
        /// <summary>
        /// Filled only in the constructor and returned as is by SupportedLanguages.
        /// </summary>
        private readonly List<CultureInfo> _supportedLanguages;
	    private readonly IInfrastructureEnvironment _infrastructureEnvironment;

		public ApplicationSettings(IAppSettingsControl appSettingsControl, IInfrastructureEnvironment infrastructureEnvironment)
		{
			_appSettingsControl = appSettingsControl;
			_infrastructureEnvironment = infrastructureEnvironment;

		    _supportedLanguages = new List<CultureInfo>();

			// Codes are separated by semicolons, so "en-US;de-DE" gives two cultures. A code
			// CultureInfo does not know throws here and aborts construction, unlike the Language
			// getter, which swallows such errors. An empty entry, such as one left by a trailing
			// semicolon, becomes the invariant culture.
			var supportedLanguageCodes = infrastructureEnvironment.GetSupportedApplicationLanguageCodes().Split(';');
			foreach (var item in supportedLanguageCodes)
			{
				_supportedLanguages.Add(new CultureInfo(item));
			}
		}

        public CultureInfo Language
        {
            get
            {
                // The fallback chain is: stored Localization.Language first, then the installation
                // language when the stored value is null or empty, then CurrentUICulture. For
                // example, a stored "fr-FR" returns the fr-FR culture; with nothing stored and an
                // installation language of "de-DE", the de-DE culture is returned.
                var cultureName = _appSettingsControl.AppSettingsHandler.GetStringValue("Localization.Language", null);

				if (string.IsNullOrEmpty(cultureName))
				{
					cultureName = _infrastructureEnvironment.GetInstallationApplicationLanguage();
				}

				// Only a null installation language skips this block. An empty one reaches
				// GetCultureInfo, which yields the invariant culture.
				if (cultureName != null)
				{
					try
					{
						// GetCultureInfo returns a cached read-only instance. An unknown name
						// throws, and the catch turns that into the UI-culture fallback below.
						return CultureInfo.GetCultureInfo(cultureName);
					}
					catch
					{
						//Ignore exceptions
					}
				}

	            return CultureInfo.CurrentUICulture;
            }
            set
            {
                // Stores the culture's Name, such as "de-DE", which the getter parses back. A null
                // value throws NullReferenceException before anything is written.
                _appSettingsControl.AppSettingsHandler.SetStringValues("Localization.Language", value.Name);
            }
        }

        public IEnumerable<CultureInfo> SupportedLanguages
        {
            get
            {
                // The list is fixed after construction, so later changes to the environment's
                // language codes are not picked up.
                return _supportedLanguages;
            }
        }

        public int MaxSystemOutput
        {
            // Defaults to 92 when nothing is stored. The number is passed through unchanged and is
            // not range-checked here.
            get { return _appSettingsControl.AppSettingsHandler.GetIntValue("GlobalConfiguration.MaxSystemOutput", 92); }
            set { _appSettingsControl.AppSettingsHandler.SetIntValues("GlobalConfiguration.MaxSystemOutput", value); }
        }

        public int ApplicationAttenuation
        {
            get { return _appSettingsControl.AppSettingsHandler.GetIntValue("GlobalConfiguration.ApplicationAttenuation", 0); }
            set { _appSettingsControl.AppSettingsHandler.SetIntValues("GlobalConfiguration.ApplicationAttenuation", value); }
        }

        public bool EnableSecondScreen
        {
            get
            {
                return true; //always true 
            }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.EnableSecondScreen", value); }
        }

        public int GlobalVolumeOffset
        {
            get { return _appSettingsControl.AppSettingsHandler.GetIntValue("GlobalConfiguration.GlobalVolumeOffset", 0); }
            set { _appSettingsControl.AppSettingsHandler.SetIntValues("GlobalConfiguration.GlobalVolumeOffset", value); }
        }

        public string ApplicationExportPath
        {
            // Returns an empty string, not null, when unset, so callers can test it with
            // string.IsNullOrEmpty.
            get { return _appSettingsControl.AppSettingsHandler.GetStringValue("GlobalConfiguration.ApplicationExportPath", string.Empty); }
            set { _appSettingsControl.AppSettingsHandler.SetStringValues("GlobalConfiguration.ApplicationExportPath", value); }
        }

        public bool IsAuricalSoundOutputDevice
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("GlobalConfiguration.IsAuricalSoundOutputDevice", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.IsAuricalSoundOutputDevice", value); }
        }

        public bool IsSurroundSoundSystem
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("GlobalConfiguration.IsSurroundSoundSystem", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.IsSurroundSoundSystem", value); }
        }

        public string AudioDeviceId
        {
            get { return _appSettingsControl.AppSettingsHandler.GetStringValue("GlobalConfiguration.AudioDeviceId", string.Empty); }
            set { _appSettingsControl.AppSettingsHandler.SetStringValues("GlobalConfiguration.AudioDeviceId", value); }
        }

        public double MasterVolume
        {
            // Volumes are doubles. Master volume defaults to 0 and application volume to 1. No
            // clamping happens here, so the range is whatever the handler stores.
            get { return _appSettingsControl.AppSettingsHandler.GetDoubleValue("GlobalConfiguration.MasterVolume", 0); }
            set { _appSettingsControl.AppSettingsHandler.SetDoubleValues("GlobalConfiguration.MasterVolume", value); }
        }

        public double ApplicationVolume
        {
            get { return _appSettingsControl.AppSettingsHandler.GetDoubleValue("GlobalConfiguration.ApplicationVolume", 1); }
            set { _appSettingsControl.AppSettingsHandler.SetDoubleValues("GlobalConfiguration.ApplicationVolume", value); }
        }

        public bool MasterMute
        {
            // The mute flags are stored under their own keys; muting does not change any stored
            // volume.
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("GlobalConfiguration.MasterMute", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.MasterMute", value); }
        }

        public bool ApplicationMute
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("GlobalConfiguration.ApplicationMute", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.ApplicationMute", value); }
        }

        public bool EnableAllDistinctionSequences
        {
            get
            {
                return _appSettingsControl.AppSettingsHandler.GetBoolValue("GlobalConfiguration.EnableAllDistinctionSequences", false);
            }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.EnableAllDistinctionSequences", value); }
        }

        public bool EnableSupportLogConfiguration
        {
            // This key sits under Logging rather than GlobalConfiguration.
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("Logging.EnableSupportLogConfiguration", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("Logging.EnableSupportLogConfiguration", value); }
        }

        public bool StartTestsInTrainingModeDefault
        {
            // These start-mode defaults use bare keys with no section prefix and default to true.
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("StartTestsInTrainingModeDefault", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("StartTestsInTrainingModeDefault", value); }
        }

        public bool StartTestInShortModeDefault
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("StartTestInShortModeDefault", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("StartTestInShortModeDefault", value); }
        }

        public bool StartInSelfTestModeDefault
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("StartInSelfTestModeDefault", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("StartInSelfTestModeDefault", value); }
        }

        public bool ShowFeedbackInTrainingMode
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("ShowFeedbackInTrainingMode", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("ShowFeedbackInTrainingMode", value); }
        }

        public bool EnableRemoteInterfaceHost
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("EnableRemoteInterfaceHost", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("EnableRemoteInterfaceHost", value); }
        }
        
        public int SecondScreenTabletPortNumber
        {
            // Port number for the second screen, 9797 when unset. The value is not checked against
            // the valid port range.
            get { return _appSettingsControl.AppSettingsHandler.GetIntValue("SecondScreenTabletPortNumber", 9797); }
            set { _appSettingsControl.AppSettingsHandler.SetIntValues("SecondScreenTabletPortNumber", value); }
        }

        public bool HasBroadbandCalibrationSeen
        {
            // The seen flags start as false, so each screen counts as unseen until its setter
            // stores true.
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("HasBroadbandCalibrationSeen", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("HasBroadbandCalibrationSeen", value); }
        }

        public bool HasSpectralCheckSeen
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("HasSpectralCheckSeen", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("HasSpectralCheckSeen", value); }
        }

        public bool ShowPreviewResultsAfterTest
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("ShowPreviewResultsAfterTest", true);}
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("ShowPreviewResultsAfterTest", value);}
        }

        public bool AnonymousStatisticsAllowed
        {
            // Defaults to true, so statistics are allowed until false is stored.
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("GlobalConfiguration.AnonymousStatisticsAllowed", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("GlobalConfiguration.AnonymousStatisticsAllowed", value); }
        }

        public string DateOfLastCalibration
        {
            // Kept as free text with no date parsing or format check here. It is empty when unset.
            get { return _appSettingsControl.AppSettingsHandler.GetStringValue("DateOfLastCalibration", String.Empty); }
            set { _appSettingsControl.AppSettingsHandler.SetStringValues("DateOfLastCalibration", value); }
        }

        public bool IsInitialInstructionHasBeenSeenChecked
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("IsInitialInstructionHasBeenSeenChecked", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("IsInitialInstructionHasBeenSeenChecked", value); }
        }

        public bool ShowPreparationScreenForDetection
        {
            // The ShowPreparationScreenFor properties are stored under ShowHelpFor keys. Renaming
            // a property therefore does not move its stored value, while changing the key string
            // loses what was saved.
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("UserInterfaceConfiguration.ShowHelpForDetection", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("UserInterfaceConfiguration.ShowHelpForDetection", value); }
        }

        public bool ShowPreparationScreenForDistinction
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("UserInterfaceConfiguration.ShowHelpForDistinction", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("UserInterfaceConfiguration.ShowHelpForDistinction", value); }
        }

        public bool ShowPreparationScreenForRecognition
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("UserInterfaceConfiguration.ShowHelpForRecognition", true); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("UserInterfaceConfiguration.ShowHelpForRecognition", value); }
        }

        public bool ShowEditConfigurationEntryPoint
        {
            get { return _appSettingsControl.AppSettingsHandler.GetBoolValue("UserInterfaceConfiguration.ShowEditConfigurationEntryPoint", false); }
            set { _appSettingsControl.AppSettingsHandler.SetBoolValues("UserInterfaceConfiguration.ShowEditConfigurationEntryPoint", value); }
        }

        public double AuricalVolume
        {
            // Defaults to 1, like the application volume, but is stored under the
            // SoundSystemConfiguration section.
            get { return _appSettingsControl.AppSettingsHandler.GetDoubleValue("SoundSystemConfiguration.AuricalVolume", 1); }
            set { _appSettingsControl.AppSettingsHandler.SetDoubleValues("SoundSystemConfiguration.AuricalVolume", value); }
        }

        public OutputTypeLeft AuricalOutputTypeLeft
        {
            // Enum values go through GetEnumValue and SetEnumValues. Each side has its own enum
            // type, with the left output defaulting to LeftLineOutput and the right to
            // RightLineOutput.
            get { return _appSettingsControl.AppSettingsHandler.GetEnumValue("SoundSystemConfiguration.AuricalOutputTypeLeft", OutputTypeLeft.LeftLineOutput); }
            set { _appSettingsControl.AppSettingsHandler.SetEnumValues("SoundSystemConfiguration.AuricalOutputTypeLeft", value); }
        }

        public OutputTypeRight AuricalOutputTypeRight
        {
            get { return _appSettingsControl.AppSettingsHandler.GetEnumValue("SoundSystemConfiguration.AuricalOutputTypeRight", OutputTypeRight.RightLineOutput); }
            set { _appSettingsControl.AppSettingsHandler.SetEnumValues("SoundSystemConfiguration.AuricalOutputTypeRight", value); }
        }
    }
}
