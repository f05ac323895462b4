/*
 * Groups the string keys for application settings into three nested static classes, one per
 * configuration area. Each key is a compile-time const built by joining a private area prefix that
 * ends in a dot with the setting name, so Global.LanguageId is "GlobalConfiguration.Language".
 * Because the prefixes are private, code outside sees only the full keys, never a bare prefix.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices
{
    internal static class SettingKeys
    {
        internal static class Global
        {
            #region Datafields

            /// <summary>
            /// Changing this prefix changes the string of every key in the Global group at once,
            /// because each one is composed from it.
            /// </summary>
            private const string PrefixId = "GlobalConfiguration.";
            internal const string LanguageId = PrefixId + "Language";
            internal const string MaxSystemOutputId = PrefixId + "MaxSystemOutput";
            internal const string ApplicationAttenuationId = PrefixId + "ApplicationAttenuation";
            internal const string AudioDeviceIdId = PrefixId + "AudioDeviceId";
            internal const string MasterVolumeId = PrefixId + "MasterVolume";
            internal const string ApplicationVolumeId = PrefixId + "ApplicationVolume";
            internal const string MasterMuteId = PrefixId + "MasterMute";
            internal const string ApplicationMuteId = PrefixId + "ApplicationMute";
            internal const string IsAuricalSoundOutputDeviceId = PrefixId + "IsAuricalSoundOutputDevice";
            internal const string EnableSecondScreenId = PrefixId + "EnableSecondScreen";
            internal const string GlobalVolumeOffsetId = PrefixId + "GlobalVolumeOffset";
            internal const string ApplicationExportPathId = PrefixId + "ApplicationExportPath";
            internal const string IsSurroundSoundSystemId = PrefixId + "IsSurroundSoundSystem";
            internal const string EnableAllDistinctionSequencesId = PrefixId + "EnableAllDistinctionSequences";
            internal const string AnonymousStatisticsAllowed = PrefixId + "AnonymousStatisticsAllowed";

            #endregion
        }

        internal static class SoundSystem
        {
            #region Datafields

            /// <summary>
            /// Example: AuricalOutputTypeLeftId evaluates to
            /// "SoundSystemConfiguration.AuricalOutputTypeLeft".
            /// </summary>
            private const string PrefixId = "SoundSystemConfiguration.";
            internal const string AuricalVolumeId = PrefixId + "AuricalVolume";
            internal const string AuricalOutputTypeLeftId = PrefixId + "AuricalOutputTypeLeft";
            internal const string AuricalOutputTypeRightId = PrefixId + "AuricalOutputTypeRight";

            #endregion
        }

        internal static class UserInterface
        {
            #region Datafields

            /// <summary>
            /// The UserInterface keys carry no Id suffix in their constant names, unlike most keys
            /// in the other two groups.
            /// </summary>
            private const string PrefixId = "UserInterfaceConfiguration.";

            /// <summary>
            /// The key text reads ShowHelpForDetection even though the constant is named
            /// ShowPreparationForDetection; the string value is what the key holds. The next two
            /// keys follow the same pattern.
            /// </summary>
            internal const string ShowPreparationForDetection = PrefixId + "ShowHelpForDetection";
            internal const string ShowPreparationForDistinction = PrefixId + "ShowHelpForDistinction";
            internal const string ShowPreparationForRecognition = PrefixId + "ShowHelpForRecognition";
            internal const string ShowEditConfigurationEntryPoint = PrefixId + "ShowEditConfigurationEntryPoint";

            #endregion
        }
    }
}
