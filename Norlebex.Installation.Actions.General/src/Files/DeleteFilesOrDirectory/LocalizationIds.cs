namespace Norlebex.Installation.Actions.General.Files.DeleteFilesOrDirectory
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
        public static readonly LocalizationId StatusDeleteFilesOrDirectoryActionStart = new LocalizationId(
            "DeleteFilesOrDirectory.StatusDeleteFilesOrDirectoryActionStart",
            "Start deleting files");

        /// <summary>
        ///     The status message when the action has failed.
        /// </summary>
        public static readonly LocalizationId StatusDeleteFilesOrDirectoryActionFailure = new LocalizationId(
            "DeleteFilesOrDirectory.StatusDeleteFilesOrDirectoryActionFailure",
            "Error while deleting files");

        /// <summary>
        ///     The message when the action has failed.
        /// </summary>
        public static readonly LocalizationId MessageDeleteFilesOrDirectoryActionFailure = new LocalizationId(
            "CopyFileOrDirectory.MessageDeleteFilesOrDirectoryActionFailure",
            "Error in DeleteFilesOrDirectory. Please restart the process.");

        /// <summary>
        ///     The status message when the action was not executed.
        /// </summary>
        public static readonly LocalizationId StatusDeleteFilesOrDirectoryActionNotExecuted = new LocalizationId(
            "CopyFileOrDirectory.StatusDeleteFilesOrDirectoryActionNotExecuted",
            "DeleteFilesOrDirectory was not Executed. Are properties valid?.");

        /// <summary>
        ///     The message when the action was not executed.
        /// </summary>
        public static readonly LocalizationId MessageDeleteFilesOrDirectoryActionNotExecuted = new LocalizationId(
            "CopyFileOrDirectory.MessageDeleteFilesOrDirectoryActionNotExecuted",
            "DeleteFilesOrDirectory was not Executed. The process will continue.");
    }
}
