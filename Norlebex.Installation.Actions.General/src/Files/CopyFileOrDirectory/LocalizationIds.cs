namespace Norlebex.Installation.Actions.General.Files.CopyFileOrDirectory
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
        public static readonly LocalizationId StatusCopyFileOrDirectoryActionStart = new LocalizationId(
            "CopyFileOrDirectory.StatusCopyFileOrDirectoryActionStart",
            "Starting copying files");

        /// <summary>
        ///     The status message when the action has failed.
        /// </summary>
        public static readonly LocalizationId StatusCopyFileOrDirectoryActionFailure = new LocalizationId(
            "CopyFileOrDirectory.StatusCopyFileOrDirectoryActionFailure",
            "Error while copying files");

        /// <summary>
        ///     The message when the action has failed.
        /// </summary>
        public static readonly LocalizationId MessageCopyFileOrDirectoryActionFailure = new LocalizationId(
            "CopyFileOrDirectory.MessageCopyFileOrDirectoryActionFailure",
            "Error while copying files. Please restart the process.");

        /// <summary>
        ///     The status message when the action was not executed.
        /// </summary>
        public static readonly LocalizationId StatusCopyFileOrDirectoryActionNotExecuted = new LocalizationId(
            "CopyFileOrDirectory.StatusCopyFileOrDirectoryActionNotExecuted",
            "CopyFileOrDirectoryAction was not Executed. TargetLocation is not a file nor a directory.");

        /// <summary>
        ///     The message when the action was not executed.
        /// </summary>
        public static readonly LocalizationId MessageCopyFileOrDirectoryActionNotExecuted = new LocalizationId(
            "CopyFileOrDirectory.MessageCopyFileOrDirectoryActionNotExecuted",
            "CopyFileOrDirectoryAction was not Executed. '{0}' is not a file nor a directory. The process will continue.");
    }
}
