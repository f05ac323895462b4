/*
 * Holds the string keys under which application settings are stored and read, so every reader and
 * writer of a setting uses the same name. Some keys carry a dotted group prefix (Hosting.,
 * Logging., Localization., UserInterface.), while the others are bare names.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    public static class ApplicationSettingsKeys
    {
        public const string HostingWindowPlacement = "Hosting.HostingWindowPlacement";
        /// <summary>
        /// The stored key reads "Hosting.RestoreWindowPlacement", not the constant's own name, so
        /// renaming the constant must leave the string alone.
        /// </summary>
        public const string HostingRestoreWindowPlacement = "Hosting.RestoreWindowPlacement";

        public const string EnableSupportLogConfiguration =
            "Logging.EnableSupportLogConfiguration";

        public const string StartTestsInTrainingModeDefault = "StartTestsInTrainingModeDefault";
        public const string StartTestInShortModeDefault = "StartTestInShortModeDefault";
        public const string StartInSelfTestModeDefault = "StartInSelfTestModeDefault";
        public const string ShowFeedbackInTrainingMode = "ShowFeedbackInTrainingMode";
        public const string ApplicationLanguage = "Localization.Language";
        public const string FrameRate = "UserInterface.FrameRate";
        public const string RenderMode = "UserInterface.RenderMode";
        public const string EnableRemoteInterfaceHost = "EnableRemoteInterfaceHost";
        public const string SecondScreenTabletPortNumber = "SecondScreenTabletPortNumber";

        public const string HasSpectralCheckSeen = "HasSpectralCheckSeen";
        public const string HasBroadbandCalibrationSeen = "HasBroadbandCalibrationSeen";
        public const string ShowPreviewResultsAfterTest = "ShowPreviewResultsAfterTest";

        public const string DateOfLastCalibration = "DateOfLastCalibration";
        /// <summary>
        /// Each key string is the identity of a stored value, so editing one changes which saved
        /// value is read back.
        /// </summary>
        public const string IsInitialInstructionHasBeenSeenChecked = "IsInitialInstructionHasBeenSeenChecked";
    }
}
