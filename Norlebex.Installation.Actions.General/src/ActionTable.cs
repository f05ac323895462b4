/*
 * Exposes the assembly's Windows Installer custom action entry points and builds the shared
 * translation table they all use. Each [CustomAction] method hands its Session, together with the
 * one lazily built resource manager, to the inherited ExecuteAction with a particular action type
 * as the type argument. The manager is created on the first entry-point call through
 * CreateResourceManager, which gathers German, Spanish, French and Dutch resource sets keyed by
 * culture name. Each set maps LocalizationId values declared in the action namespaces to
 * translated status and dialog texts.
 */
namespace Norlebex.Installation.Actions.General
{
    using System;
    using System.Collections.Generic;
    using System.Resources;

    using Microsoft.Deployment.WindowsInstaller;

    using Norlebex.Installation.Actions.Common;
    using Norlebex.Installation.Actions.Common.Localization;
    using Norlebex.Installation.Actions.General.Application.CheckIfProcessIsRunning;
    using Norlebex.Installation.Actions.General.Application.GetUniqueInstallSubDirectory;
    using Norlebex.Installation.Actions.General.Application.LaunchExecutable;
    using Norlebex.Installation.Actions.General.Application.ValidateInstallDirectory;
    using Norlebex.Installation.Actions.General.Cocoon.PresetDistributorSettings;
    using Norlebex.Installation.Actions.General.Cocoon.VerifyDistributorSettings;
    using Norlebex.Installation.Actions.General.Files.BackupOrRestoreFile;
    using Norlebex.Installation.Actions.General.Files.ChangeFileSystemAccessRights;
    using Norlebex.Installation.Actions.General.Files.CopyFileOrDirectory;
    using Norlebex.Installation.Actions.General.Files.DeleteFilesOrDirectory;
    using Norlebex.Installation.Actions.General.Media.CompareMediaVersions;
    using Norlebex.Installation.Actions.General.Registry.ModifyRegistry;
    using Norlebex.Installation.Actions.General.Registry.ReadFromRegistry;

    /// <summary>
    /// Contains the .NET CustomActions of this Assembly.
    /// </summary>
    public sealed class ActionTable : ActionTableBase
    {
        #region Private Static Fields

        /// <summary>
        /// Stores preinstantiated ResourceManager.
        /// </summary>
        private static readonly Lazy<IResourceManager> ResourceManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Static initializer to assure thread safety.
        /// </summary>    
        static ActionTable()
        {
            // Only the factory delegate is stored here; CreateResourceManager runs on the first
            // read of ResourceManager.Value. A Lazy<T> built from a delegate alone uses its
            // thread-safe mode, so concurrent first calls build the table once and all get the
            // same instance. If the factory throws, that exception is cached and rethrown on every
            // later read.
            ResourceManager = new Lazy<IResourceManager>(CreateResourceManager);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Entry point for the ModifyRegistryAction type. The installer package refers to these
        /// methods by name, so this one keeps the Action suffix that the others lack, and renaming
        /// any of them changes the entry point the package must name.
        /// </summary>
        [CustomAction]
        public static ActionResult ModifyRegistryAction(Session realSession)
        {
            // Every entry point passes the same shared manager, so the first call of any of them
            // pays for building all four translation sets.
            return ExecuteAction<ModifyRegistryAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// ReadFromRegistry, like the entry points below it, is named without the Action suffix of
        /// its action type. When tracing a call from the package, start from the method name here
        /// and follow the type argument.
        /// </summary>
        [CustomAction]
        public static ActionResult ReadFromRegistry(Session realSession)
        {
            return ExecuteAction<ReadFromRegistryAction>(ResourceManager.Value, realSession);
        }

        #region Application

        /// <summary>
        /// Returns whatever ExecuteAction yields for CheckIfProcessIsRunningAction. That action
        /// returns Failure when a matching process runs under a UI level other than 5, and
        /// NotExecuted when the check throws.
        /// </summary>
        [CustomAction]
        public static ActionResult CheckIfProcessIsRunning(Session realSession)
        {
            return ExecuteAction<CheckIfProcessIsRunningAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Every set except the Dutch one gives this action one text, a failure message with a {0}
        /// slot.
        /// </summary>
        [CustomAction]
        public static ActionResult GetUniqueInstallSubDirectory(Session realSession)
        {
            return ExecuteAction<GetUniqueInstallSubDirectoryAction>(ResourceManager.Value, realSession);
        }

        [CustomAction]
        public static ActionResult LaunchExecutable(Session realSession)
        {
            return ExecuteAction<LaunchExecutableAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// This action has translations only in the German set: eight texts covering illegal
        /// characters, missing and repeated paths, and a general failure.
        /// </summary>
        [CustomAction]
        public static ActionResult ValidateInstallDirectory(Session realSession)
        {
            return ExecuteAction<ValidateInstallDirectoryAction>(ResourceManager.Value, realSession);
        }

        #endregion

        #region Files

        /// <summary>
        /// BackupOrRestoreFile has two German texts and none in the other sets.
        /// </summary>
        [CustomAction]
        public static ActionResult BackupOrRestoreFile(Session realSession)
        {
            return ExecuteAction<BackupOrRestoreFileAction>(ResourceManager.Value, realSession);
        }

        [CustomAction]
        public static ActionResult ChangeFileSystemAccessRights(Session realSession)
        {
            return ExecuteAction<ChangeFileSystemAccessRightsAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// CopyFileOrDirectory and DeleteFilesOrDirectory each have five German texts and no
        /// Spanish or French ones.
        /// </summary>
        [CustomAction]
        public static ActionResult CopyFileOrDirectory(Session realSession)
        {
            return ExecuteAction<CopyFileOrDirectoryAction>(ResourceManager.Value, realSession);
        }

        [CustomAction]
        public static ActionResult DeleteFilesOrDirectory(Session realSession)
        {
            return ExecuteAction<DeleteFilesOrDirectoryAction>(ResourceManager.Value, realSession);
        }

        #endregion

        #region Media

        /// <summary>
        /// Each of the three non-empty sets gives this action just one text, its start status.
        /// </summary>
        [CustomAction]
        public static ActionResult CompareMediaVersions(Session realSession)
        {
            return ExecuteAction<CompareMediaVersionsAction>(ResourceManager.Value, realSession);
        }
        #endregion
    
        /// <summary>
        /// None of the resource sets built below adds texts under the Cocoon namespaces, so this
        /// entry point and the next one get no translations from this class.
        /// </summary>
        [CustomAction]
        public static ActionResult PresetDistributorSettings(Session realSession)
        {
            return ExecuteAction<PresetDistributorSettingsAction>(ResourceManager.Value, realSession);
        }

        [CustomAction]
        public static ActionResult VerifyDistributorSettings(Session realSession)
        {
            return ExecuteAction<VerifyDistributorSettingsAction>(ResourceManager.Value, realSession);
        }

        #endregion

        /// <summary>
        /// Builds the manager behind ResourceManager. Being internal, it can also be called from
        /// elsewhere in the assembly, and each call creates new sets and a new manager instead of
        /// reusing the cached one. Keys are two-letter culture names; nothing in this method
        /// matches them to the session's language.
        /// </summary>
        internal static LocalizationResourceManager CreateResourceManager()
        {
            // add to translations
            var translations = new Dictionary<string, ResourceSet>();

            // Dictionary.Add throws on a repeated key. The four keys here are distinct, so a fifth
            // culture needs a name not already used.
            translations.Add("de", CreateResourceSetDE());
            translations.Add("es", CreateResourceSetES());
            translations.Add("fr", CreateResourceSetFR());
            translations.Add("nl", CreateResourceSetNL());

            // The return type converts to IResourceManager, which lets this method serve as the
            // Lazy factory in the static constructor.
            return new LocalizationResourceManager(translations);
        }

        /// <summary>
        /// Fills the German set. It has texts for every action that has any translations, including
        /// ValidateInstallDirectory, BackupOrRestoreFile, CopyFileOrDirectory,
        /// DeleteFilesOrDirectory and ReadFromRegistry, which the Spanish and French sets leave
        /// out.
        /// </summary>
        private static ResourceSet CreateResourceSetDE()
        {     
            // Declared as LocalizationResourceSet to reach its Add method, then returned through
            // the ResourceSet type that the dictionary stores.
            var resourceSetDE = new LocalizationResourceSet();

            // CheckIfProcessIsRunning
            resourceSetDE.Add(Application.CheckIfProcessIsRunning.LocalizationIds.StatusStartCheckIfProcessIsRunning, "Suche nach offenem Prozess...");
            resourceSetDE.Add(Application.CheckIfProcessIsRunning.LocalizationIds.StatusCheckIfProcessIsRunningFailed, "Suche nach offenem Prozess fehlgeschlagen");
            // CheckIfProcessIsRunningAction fills {0} with OrgProductName. A product name X gives
            // "Bitte stellen Sie sicher, dass die X nicht ausgeführt wird," followed by a line
            // break from the \n escape. A translation must keep the {0} placeholder.
            resourceSetDE.Add(Application.CheckIfProcessIsRunning.LocalizationIds.MessageCheckIfProcessIsRunningFailed, "Bitte stellen Sie sicher, dass die {0} nicht ausgeführt wird,\nanderfalls könnte die Installation misslingen.");
            // Shown when a matching process is found and UILevel is 3 or 4. The action then
            // returns Failure, which agrees with the text saying the installation is cancelled.
            resourceSetDE.Add(Application.CheckIfProcessIsRunning.LocalizationIds.MessageProcessIsRunning, "Eine {0} scheint geöffnet zu sein.\nDie Installation wird abgebrochen.");

            // GetUniqueInstallSubDirectory
            resourceSetDE.Add(Application.GetUniqueInstallSubDirectory.LocalizationIds.MessageGetUniqueInstallSubDirectoryActionFailed, "Das Datenverzeichnis konnte nicht erfolgreich bestimmt werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");

            // LaunchExecutable
            resourceSetDE.Add(Application.LaunchExecutable.LocalizationIds.MessageLaunchExecutableActionFailed, "Ein Unterprogramm konnte nicht ausgeführt werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
            resourceSetDE.Add(Application.LaunchExecutable.LocalizationIds.StatusLaunchExecutableActionFailed, "Unterprogramm konnte nicht ausgeführt werden");
            resourceSetDE.Add(Application.LaunchExecutable.LocalizationIds.StatusStartLaunchExecutableAction, "Führe Unterprogramm aus...");

            // ValidateInstallDirectory
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.StatusDirectoryPathContainsIllegalCharacters, "Der Pfad enthält unerlaubte Zeichen.");
            // The \n escapes in message texts become line breaks in the string, while the status
            // texts here stay on one line.
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.MessageDirectoryPathContainsIllegalCharacters, "Der Installationspfad darf das Zeichen '#' nicht enthalten. Bitte wählen Sie einen anderen Installationspfad.\nDie Installation wird abgebrochen.");
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.StatusDirectoryPathDoesNotExist, "Der Installationspfad ist nicht vorhanden.");
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.StatusDirectoryPathIsNotUnique, "Der Installationspfad ist mehrmals vorhanden.");
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.MessageDirectoryPathIsNotUnique, "Der letzte Order des Installationspfades ist mehrmals vorhanden. Bitte wählen Sie einen anderen Installationspfad.\nDie Installation wird abgebrochen.");
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.StatusStartValidateInstallDirectory, "Start der Validierung des Installationspfades");
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.StatusValidateInstallDirectoryFailure, "Validierung des Installationspfades fehlgeschlagen");
            // This failure text says the installation goes on, while the two messages above say it
            // is cancelled.
            resourceSetDE.Add(Application.ValidateInstallDirectory.LocalizationIds.MessageValidateInstallDirectoryFailure, "Während der Validierung ist ein Fehler aufgetreten.\nDie Installation wird fortgesetzt.");

            // BackupOrRestoreFile
            resourceSetDE.Add(Files.BackupOrRestoreFile.LocalizationIds.StatusFileHasWrongEnding, "Die angegebene Datei hat die falsche Endung.");
            resourceSetDE.Add(Files.BackupOrRestoreFile.LocalizationIds.StatusStartBackupOrRestoreFile, "Starte Sichern/Wiederherstellen");

            // ChangeFileSystemAccessRights
            resourceSetDE.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.MessageChangeFileSystemAccessRightsActionFailure, "Bitte stellen Sie sicher, dass der Benutzer \"JEDER\" das Recht \"Vollzugriff\" für die Datei C:\\Windows\\HiPro.ini besitzt.");
            resourceSetDE.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.StatusChangeFileSystemAccessRightsActionFailure, "Vergeben der Dateiberechtigungen fehlgeschlagen");
            resourceSetDE.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.StatusChangeFileSystemAccessRightsActionStart, "Dateiberechtigungen vergeben...");

            // CopyFileOrDirectory
            resourceSetDE.Add(Files.CopyFileOrDirectory.LocalizationIds.StatusCopyFileOrDirectoryActionFailure, "Fehler beim Kopieren.");
            resourceSetDE.Add(Files.CopyFileOrDirectory.LocalizationIds.MessageCopyFileOrDirectoryActionFailure, "Fehler beim Kopieren. Bitte starten Sie den Prozess neu.");
            resourceSetDE.Add(Files.CopyFileOrDirectory.LocalizationIds.StatusCopyFileOrDirectoryActionNotExecuted, "CopyFileOrDirectoryAction wurde nicht ausgeführt. 'TargetLocation' ist keine Datei oder ein Pfad.");
            // {0} is a slot for a value supplied when the message is formatted, whereas the status
            // text above names TargetLocation literally.
            resourceSetDE.Add(Files.CopyFileOrDirectory.LocalizationIds.MessageCopyFileOrDirectoryActionNotExecuted, "CopyFileOrDirectoryAction wurde nicht ausgeführt. '{0}' ist keine Datei oder ein Pfad. Der Prozess wird weiter ausgeführt.");
            resourceSetDE.Add(Files.CopyFileOrDirectory.LocalizationIds.StatusCopyFileOrDirectoryActionStart, "Starte Kopieren");

            // DeleteFilesOrDirectory
            resourceSetDE.Add(Files.DeleteFilesOrDirectory.LocalizationIds.StatusDeleteFilesOrDirectoryActionFailure, "Fehler beim Löschen.");
            resourceSetDE.Add(Files.DeleteFilesOrDirectory.LocalizationIds.MessageDeleteFilesOrDirectoryActionFailure, "Fehler beim Löschen. Bitte starten Sie den Prozess neu.");
            resourceSetDE.Add(Files.DeleteFilesOrDirectory.LocalizationIds.StatusDeleteFilesOrDirectoryActionNotExecuted, "DeleteFilesOrDirectory wurde nicht ausgeführt. Sind alle properties korrekt?");
            resourceSetDE.Add(Files.DeleteFilesOrDirectory.LocalizationIds.MessageDeleteFilesOrDirectoryActionNotExecuted, "DeleteFilesOrDirectory wurde nicht ausgeführt. Der Prozess wird weiter ausgeführt.");
            resourceSetDE.Add(Files.DeleteFilesOrDirectory.LocalizationIds.StatusDeleteFilesOrDirectoryActionStart, "Starte Löschen");

            // CompareMediaVersions
            resourceSetDE.Add(Media.CompareMediaVersions.LocalizationIds.StatusCompareMediaVersionsActionStart, "Vergleiche Media und Sounds Versionen...");

            // ModifyRegistry
            resourceSetDE.Add(Registry.ModifyRegistry.LocalizationIds.MessageModifyRegistryFailed, "Die ARP Information wurde nicht erfolgreich aktualisiert.\nDie Installation wird fortgesetzt.");
            // The term ARP stays untranslated in the German, Spanish and French messages.
            resourceSetDE.Add(Registry.ModifyRegistry.LocalizationIds.StatusModifyRegistryFailed, "Aktualisierung der Registrierung ist fehlgeschlagen");
            resourceSetDE.Add(Registry.ModifyRegistry.LocalizationIds.StatusStartModifyRegistry, "Registrierung aktualisieren...");

            // ReadFromRegistry
            resourceSetDE.Add(Registry.ReadFromRegistry.LocalizationIds.StatusEndReadingRegistry, "Ende des Lesens aus der Registry.");
            resourceSetDE.Add(Registry.ReadFromRegistry.LocalizationIds.StatusReadingRegistryFailed, "lesen aus Registry fehlgeschlagen.");
            // Like the ValidateInstallDirectory failure text, this message tells the user that the
            // installation continues.
            resourceSetDE.Add(Registry.ReadFromRegistry.LocalizationIds.MessageReadingRegistryFailed, "Der Wert aus der Registry konnte nicht gelesen werden.\nDie Installation wird fortgesetzt.");
            resourceSetDE.Add(Registry.ReadFromRegistry.LocalizationIds.StatusStartReadingRegistry, "Starten des Lesens aus der Registry.");
            resourceSetDE.Add(Registry.ReadFromRegistry.LocalizationIds.StatusValuesAreNotValid, "Die angegebenen Werte sind nicht zulässig.");
            return resourceSetDE;
        }

        /// <summary>
        /// The Spanish set uses the same ids as the German one for CheckIfProcessIsRunning,
        /// GetUniqueInstallSubDirectory, LaunchExecutable, ChangeFileSystemAccessRights,
        /// CompareMediaVersions and ModifyRegistry, and has no entries for the other actions.
        /// </summary>
        private static ResourceSet CreateResourceSetES()
        {
            var resourceSetES = new LocalizationResourceSet();

            // CheckIfProcessIsRunning
            resourceSetES.Add(Application.CheckIfProcessIsRunning.LocalizationIds.StatusStartCheckIfProcessIsRunning, "Verificando procesos activos...");
            resourceSetES.Add(Application.CheckIfProcessIsRunning.LocalizationIds.StatusCheckIfProcessIsRunningFailed, "La verificación de procesos activos ha fallado");
            // The \n break sits at a different point than in German. Line breaks can differ per
            // language, but {0} must remain because OrgProductName is formatted into it.
            resourceSetES.Add(Application.CheckIfProcessIsRunning.LocalizationIds.MessageCheckIfProcessIsRunningFailed, "Por favor asegúrese de que {0} no se está ejecutando, de lo contrario\npuede ser que la instalación no se realice con exito.");
            resourceSetES.Add(Application.CheckIfProcessIsRunning.LocalizationIds.MessageProcessIsRunning, "Parece que hay una {0} ejecutándose.\nLa instalación tiene que cancelarse.");

            // GetUniqueInstallSubDirectory
            resourceSetES.Add(Application.GetUniqueInstallSubDirectory.LocalizationIds.MessageGetUniqueInstallSubDirectoryActionFailed, "Fallo al determinar el directorio de datos de la aplicación.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}.");

            // LaunchExecutable
            resourceSetES.Add(Application.LaunchExecutable.LocalizationIds.MessageLaunchExecutableActionFailed, "El ejecutable no se puede arrancar.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}.");
            resourceSetES.Add(Application.LaunchExecutable.LocalizationIds.StatusLaunchExecutableActionFailed, "Arranque del ejecutable ha fallado");
            resourceSetES.Add(Application.LaunchExecutable.LocalizationIds.StatusStartLaunchExecutableAction, "Arrancando ejecutable...");

            // ChangeFileSystemAccessRights
            resourceSetES.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.MessageChangeFileSystemAccessRightsActionFailure, "Por favor asegúrese de que el usuario \"Todos\" tiene permiso \"Control total\" en el fichero C:\\Windows\\Hipro.ini.");
            resourceSetES.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.StatusChangeFileSystemAccessRightsActionFailure, "Aplicación de permisos ha fallado");
            resourceSetES.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.StatusChangeFileSystemAccessRightsActionStart, "Aplicando permisos a los ficheros...");

            // CompareMediaVersions
            resourceSetES.Add(Media.CompareMediaVersions.LocalizationIds.StatusCompareMediaVersionsActionStart, "Comparando las versiones de Media y Sounds...");

            // ModifyRegistry
            resourceSetES.Add(Registry.ModifyRegistry.LocalizationIds.MessageModifyRegistryFailed, "La información ARP no se ha actualizado correctamente.\nLa instalación continúa.");
            resourceSetES.Add(Registry.ModifyRegistry.LocalizationIds.StatusModifyRegistryFailed, "Actualización del registro ha fallado");
            resourceSetES.Add(Registry.ModifyRegistry.LocalizationIds.StatusStartModifyRegistry, "Actualizando el registro...");

            return resourceSetES;
        }

        /// <summary>
        /// The French set covers the same actions and ids as the Spanish set.
        /// </summary>
        private static ResourceSet CreateResourceSetFR()
        {
            var resourceSetFR = new LocalizationResourceSet();

            // CheckIfProcessIsRunning
            resourceSetFR.Add(Application.CheckIfProcessIsRunning.LocalizationIds.StatusStartCheckIfProcessIsRunning, "Vérification des processus actifs...");
            resourceSetFR.Add(Application.CheckIfProcessIsRunning.LocalizationIds.StatusCheckIfProcessIsRunningFailed, "Vérification des processus actifs a échoué");
            resourceSetFR.Add(Application.CheckIfProcessIsRunning.LocalizationIds.MessageCheckIfProcessIsRunningFailed, "Veuillez vous assurer que {0} n'est pas en cours d'utilisation,\nl'installation pourrait ne pas se terminer avec succès.");
            resourceSetFR.Add(Application.CheckIfProcessIsRunning.LocalizationIds.MessageProcessIsRunning, "Il semble que {0} est ouvert.\nL'installation va être annulée.");

            // GetUniqueInstallSubDirectory
            resourceSetFR.Add(Application.GetUniqueInstallSubDirectory.LocalizationIds.MessageGetUniqueInstallSubDirectoryActionFailed, "Echec lors de la détection du dossier de données de l’application.\nL’installation doit être annulée.\nRedémarrez votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {0}.");

            // LaunchExecutable
            resourceSetFR.Add(Application.LaunchExecutable.LocalizationIds.MessageLaunchExecutableActionFailed, "L’exécutable n’a pu être lancé.\nL’installation doit être annulée.\nRedémarrez votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {0}.");
            resourceSetFR.Add(Application.LaunchExecutable.LocalizationIds.StatusLaunchExecutableActionFailed, "Lancement de l’exécutable a échoué");
            resourceSetFR.Add(Application.LaunchExecutable.LocalizationIds.StatusStartLaunchExecutableAction, "Lancement de l’exécutable...");

            // ChangeFileSystemAccessRights
            resourceSetFR.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.MessageChangeFileSystemAccessRightsActionFailure, "Veuillez-vous assurer que l’utilisateur \"Tout le monde\" a l’autorisation \"Contrôle total\" pour le fichier c:\\Windows\\HiPro.ini.");
            resourceSetFR.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.StatusChangeFileSystemAccessRightsActionFailure, "Application des autorisations de fichier a échoué");
            resourceSetFR.Add(Files.ChangeFileSystemAccessRights.LocalizationIds.StatusChangeFileSystemAccessRightsActionStart, "Application des autorisations de fichier...");

            // CompareMediaVersions
            resourceSetFR.Add(Media.CompareMediaVersions.LocalizationIds.StatusCompareMediaVersionsActionStart, "Comparaison des versions Média et Son...");

            // ModifyRegistry
            resourceSetFR.Add(Registry.ModifyRegistry.LocalizationIds.MessageModifyRegistryFailed, "L’info ARP n’a pas été mise à jour correctement.\nL’installation va néanmoins se poursuivre.");
            resourceSetFR.Add(Registry.ModifyRegistry.LocalizationIds.StatusModifyRegistryFailed, "Mise à jour du registre a échoué");
            resourceSetFR.Add(Registry.ModifyRegistry.LocalizationIds.StatusStartModifyRegistry, "Mise à jour du registre...");

            return resourceSetFR;
        }

        /// <summary>
        /// The Dutch set is created with no entries, so the "nl" key exists in the dictionary but
        /// supplies no texts. Adding Dutch translations means filling this set the way the German
        /// one is filled.
        /// </summary>
        private static ResourceSet CreateResourceSetNL()
        {
            return new LocalizationResourceSet();
        }
    }
}
