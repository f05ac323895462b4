namespace Norlebex.Installation.Actions.General.Files.BackupOrRestoreFile
{
    using Common.Localization;

    /// <summary>
    ///     Defines the set of known keys with their default Localizations for internationalization
    /// </summary>
    public class LocalizationIds
    {
        /// <summary>
        /// The status message which will be displayed when the action has been started
        /// </summary>
        public static readonly LocalizationId StatusStartBackupOrRestoreFile = new LocalizationId(
            "BackupOrRestoreFile.StatusStartBackupOrRestoreFile", 
            "Executing Backup/Restore file...");


        /// <summary>
        /// The red error status message that will be displayed when a file is aupposed to be restored but the file has the
        /// wrong ending (i.e. not "bak")
        /// </summary>
        public static readonly LocalizationId StatusFileHasWrongEnding = new LocalizationId(
            "BackupOrRestoreFile.StatusFileHasWrongEnding", 
            "The given file has the wrong file extension.");
    }
}
