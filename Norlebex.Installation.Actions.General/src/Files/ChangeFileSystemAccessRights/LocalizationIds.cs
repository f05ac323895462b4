namespace Norlebex.Installation.Actions.General.Files.ChangeFileSystemAccessRights
{
    using Common.Localization;

    /// <summary>
    ///     Defines the set of known keys with their default Localizations for internationalization
    /// </summary>
    public class LocalizationIds
    {
        /// <summary>
        ///     The status message when the action has been started.
        /// </summary>
        public static readonly LocalizationId StatusChangeFileSystemAccessRightsActionStart = new LocalizationId(
            "ChangeFileSystemAccessRights.StatusChangeFileSystemAccessRightsActionStart",
            "Applying file permissions...");

        /// <summary>
        ///     The status message when the action has failed.
        /// </summary>
        public static readonly LocalizationId StatusChangeFileSystemAccessRightsActionFailure = new LocalizationId(
            "ChangeFileSystemAccessRights.StatusChangeFileSystemAccessRightsActionFailure",
            "Applying file permissions failed");

        /// <summary>
        ///     The message when the action has failed.
        /// </summary>
        public static readonly LocalizationId MessageChangeFileSystemAccessRightsActionFailure = new LocalizationId(
            "ChangeFileSystemAccessRights.MessageChangeFileSystemAccessRightsActionFailure",
            @"Please make sure that the user 'Everyone' has permission 'Full control' for the file C:\Windows\HiPro.ini.");
    }
}
