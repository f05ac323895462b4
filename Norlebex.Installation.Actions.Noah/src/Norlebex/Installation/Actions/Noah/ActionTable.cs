/*
 * Exposes Windows Installer custom action entry points. Each one is a static method that takes the
 * installer Session and passes it to the inherited ExecuteAction, together with one shared
 * localization manager and a specific action class as the generic argument. The manager is built
 * lazily, the first time any entry point reads ResourceManager.Value. It comes from a dictionary
 * that maps German, Spanish and French language codes to resource sets of status and message
 * texts. The texts are keyed by ID constants from each action's own LocalizationIds class,
 * imported under aliases because all seven of those classes share the same simple name.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Actions.Noah.NoahActions;
using Norlebex.Installation.Actions.Noah.NoahActions.CalculateNoahModuleId;
using Norlebex.Installation.Actions.Noah.NoahActions.CheckNoahIsValid;
using Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahModule;
using Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahSuperModule;
using Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule;
using Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahSuperModule;
using Norlebex.Installation.Actions.Noah.NoahActions.UpdateNoahIds;
using CalculateNoahModuleIdLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.CalculateNoahModuleId.LocalizationIds;
using CheckNoahIsValidLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.CheckNoahIsValid.LocalizationIds;
using RegisterNoahModuleLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahModule.LocalizationIds;
using RegisterNoahSuperModuleLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahSuperModule.LocalizationIds;
using UnregisterNoahModuleLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule.LocalizationIds;
using UnregisterNoahSuperModuleLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahSuperModule.LocalizationIds;
using UpdateNoahIdsLocalizationIds = Norlebex.Installation.Actions.Noah.NoahActions.UpdateNoahIds.LocalizationIds;

namespace Norlebex.Installation.Actions.Noah
{
    /// <summary>
    /// The list of all known actions.
    /// </summary>
    public sealed class ActionTable : ActionTableBase
    {
        /// <summary>
        /// The resource manager.
        /// </summary>
        private static readonly Lazy<IResourceManager> ResourceManager = new Lazy<IResourceManager>(CreateResourceManager);

        /// <summary>
        /// Sets the noah module ids.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult SetNoahModuleIds(Session realSession)
        {
            // Runs CalculateNoahModuleIdAction. CustomAction is given no explicit name, so the
            // deployment library exports this method under its own name, and the installer's
            // custom action table must refer to SetNoahModuleIds; renaming the method breaks that
            // link. Reading ResourceManager.Value here is what builds the localization resources
            // if no other entry point has run yet. The ActionResult that ExecuteAction produces is
            // passed back to Windows Installer unchanged. This action's failure message is the one
            // text in the sets that tells the user the installation must be cancelled.
            return ExecuteAction<CalculateNoahModuleIdAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Presets the type of the installation.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult PresetInstallationType(Session realSession)
        {
            // The exported name and the action it runs differ: PresetInstallationType executes
            // CheckNoahIsValidAction. Keep the method name, because it is the entry point the
            // installer refers to, and change only the generic argument if a different action
            // should run at this point. The texts registered for this action are a status shown
            // while the Noah version is checked and a message saying that presetting the
            // installation type, Noah or standalone, failed and the installation continues.
            // Neither text has placeholders.
            return ExecuteAction<CheckNoahIsValidAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Noahs the module registration.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult NoahModuleRegistration(Session realSession)
        {
            // Runs RegisterNoahModuleAction with the shared resource manager. Its texts are a
            // status triple (in progress, completed, failed) plus one failure message. In every
            // language here, that message has two placeholders, {0} and {1}, so a new or edited
            // translation should keep both in the same roles. The member names of this action's
            // LocalizationIds match those of the super module action (for example
            // MessageRegistrationFailed), which is why the aliased imports are needed to tell the
            // two apart.
            return ExecuteAction<RegisterNoahModuleAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Noahs the super module registration.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult NoahSuperModuleRegistration(Session realSession)
        {
            // Runs RegisterNoahSuperModuleAction. Its texts have the same shape as the normal
            // module registration: a status while working, a completed status, a failed status,
            // and a failure message with placeholders {0} and {1}. The keys come from
            // RegisterNoahSuperModuleLocalizationIds. If this entry used the normal module alias
            // instead, it would silently pick up the module texts, even though the member names
            // look identical.
            return ExecuteAction<RegisterNoahSuperModuleAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Noahs the module un registration.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult NoahModuleUnRegistration(Session realSession)
        {
            // Runs UnregisterNoahModuleAction. Its texts are the in-progress, completed and failed
            // statuses and a short failure message. Unlike the registration messages, the failure
            // message has no placeholders, so if that text is extended with a product or support
            // name, the arguments would have to be supplied where the message is formatted, which
            // this class does not do.
            return ExecuteAction<UnregisterNoahModuleAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Noahs the super module un registration.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult NoahSuperModuleUnRegistration(Session realSession)
        {
            // Runs UnregisterNoahSuperModuleAction. It is keyed by its own aliased
            // LocalizationIds, with the same four-text pattern as the normal module
            // deregistration: three statuses and a failure message without placeholders. Only the
            // method name ties this entry to the installer's custom action table. The generic
            // argument alone decides which action class executes.
            return ExecuteAction<UnregisterNoahSuperModuleAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Updates the noah manufacturer ids.
        /// </summary>
        /// <param name="realSession">The real session.</param>
        /// <returns>ActionResult.</returns>
        [CustomAction]
        public static ActionResult UpdateNoahIds(Session realSession)
        {
            // Runs UpdateNoahIdsAction. It has five texts: in-progress, successful and failed
            // statuses, a general failure message, and a separate message for when UpdNoah.exe
            // cannot be found. Both messages carry placeholders {0} and {1} in every language
            // here, so the same two arguments fit either text, whichever one is chosen.
            return ExecuteAction<UpdateNoahIdsAction>(ResourceManager.Value, realSession);
        }

        /// <summary>
        /// Creates the resource manager.
        /// </summary>
        internal static LocalizationResourceManager CreateResourceManager()
        {
            // Keys are two-letter language codes, and each value is a complete resource set for
            // that language. The collection initializer calls Dictionary.Add, so a repeated code
            // would throw ArgumentException inside the Lazy factory. With the default Lazy mode,
            // that exception is cached and rethrown on every later Value access, failing each
            // entry point above. All three sets are built here at once, rather than one language
            // on demand.
            var languages = new Dictionary<string, ResourceSet>
            {
                { "de", ActionTable.CreateResourceSetDE() },
                { "es", ActionTable.CreateResourceSetES() },
                { "fr", ActionTable.CreateResourceSetFR() },
            };

            // The return type is the concrete LocalizationResourceManager, while the Lazy field
            // holds IResourceManager. The method group still converts to the factory delegate
            // because C# allows a more derived reference return type in that conversion. Being
            // internal, this method can be called elsewhere in the assembly to get a fresh,
            // independent manager each time, without touching the cached instance the entry points
            // share.
            return new LocalizationResourceManager(languages);
        }

        /// <summary>
        /// Creates the resource set for "DE".
        /// </summary>
        /// <returns>A resource set.</returns>
        private static ResourceSet CreateResourceSetDE()
        {
            // German texts. The German, Spanish and French sets each hold the same 25 IDs, grouped
            // by action in the same order: 2 for module ID calculation, 2 for the Noah check, 4
            // for each of the four register and unregister actions, and 5 for the ID update. A new
            // ID should be added to all three sets so that every registered language has it. The
            // \n escapes split a message into lines, and \n\n leaves an empty line before the
            // support sentence.
            return new LocalizationResourceSet
            {
                // CalculateNoahModuleId
                { CalculateNoahModuleIdLocalizationIds.MessageSetModuleIdsFailed, "Die Noah-Module-IDs konnten nicht zugewiesen werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support." },
                { CalculateNoahModuleIdLocalizationIds.StatusCalculatingNoahModuleId, "Weise Noah module IDs zu..." },

                // CheckNoahIsValid
                { CheckNoahIsValidLocalizationIds.StatusNoahGetVersion, "Prüfe die Version von Noah..." },
                { CheckNoahIsValidLocalizationIds.MessagePresetInstallationFailed, "Die Vorauswahl des Installationstyps (Noah/Standalone) war nicht erfolgreich.\nDie Installation wird fortgesetzt." },

                // RegisterNoahModule
                { RegisterNoahModuleLocalizationIds.MessageRegistrationFailed, "Die Noah-Moduleregistrierung scheint nicht erfolgreich gewesen zu sein.\nFalls die {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nAnmerkung: Die Standalone-Installation sollte von diesem Problem nicht betroffen sein.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {1} Support.\n\nDie Installation wird fortgesetzt." },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModule, "NOAH Registration -> Modul..." },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModuleCompleted, "NOAH Registration -> Modul erfolgreich" },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModuleFailed, "NOAH Registration -> Modul fehlgeschlagen" },

                // RegisterNoahSuperModule
                { RegisterNoahSuperModuleLocalizationIds.MessageRegistrationFailed, "Die Noah-Supermoduleregistrierung scheint nicht erfolgreich gewesen zu sein.\nFalls die {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nAnmerkung: Die Standalone-Installation sollte von diesem Problem nicht betroffen sein.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {1} Support.\n\nDie Installation wird fortgesetzt." },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModule, "NOAH Registration -> Supermodul..." },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModuleCompleted, "NOAH Registration -> Supermodul erfolgreich" },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModuleFailed, "NOAH Registration -> Supermodul fehlgeschlagen" },

                // UnregisterNoahModule
                { UnregisterNoahModuleLocalizationIds.MessageUnregisterNormalModuleFailed, "Die Noah-Modulderegistrierung scheint nicht erfolgreich gewesen zu sein.\nDie Installation wird fortgesetzt." },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModule, "NOAH Deregistration -> Modul..." },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModuleCompleted, "NOAH Deregistration -> Modul erfolgreich" },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModuleFailed, "NOAH Deregistration -> Modul fehlgeschlagen" },

                // UnregisterNoahSuperModule
                { UnregisterNoahSuperModuleLocalizationIds.MessageUnregisterSuperModuleFailed, "Die Noah-Supermodulderegistrierung scheint nicht erfolgreich gewesen zu sein.\nDie Deinstallation wird fortgesetzt." },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModule, "NOAH Deregistration -> Supermodul..." },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModuleCompleted, "NOAH Deregistration -> Supermodul erfolgreich" },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModuleFailed, "NOAH Deregistration -> Supermodul fehlgeschlagen" },

                // UpdateNoahIds
                { UpdateNoahIdsLocalizationIds.MessageUpdateNoahIdsActionFailed, "Die ManufacturerIDs von Noah konnten nicht aktualisiert werden.\nFalls die {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nAnmerkung: Die Standalone-Installation sollte von diesem Problem nicht betroffen sein.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {1} Support.\n\nDie Installation wird fortgesetzt." },
                { UpdateNoahIdsLocalizationIds.MessageUpdateNoahIdsActionFailedFileNotFound, "UpdNoah.exe could not be found.\nFalls die {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nAnmerkung: Die Standalone-Installation sollte von diesem Problem nicht betroffen sein.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {1} Support.\n\nDie Installation wird fortgesetzt." },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionFailed, "NOAH ManufacturerID-Aktualisierung -> Fehlgeschlagen" },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionSuccessful, "NOAH ManufacturerID-Aktualisierung -> Erfolgreich" },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionWorking, "NOAH ManufacturerID-Aktualisierung..." },
            };
        }

        /// <summary>
        /// Creates the resource set for "ES".
        /// </summary>
        /// <returns>A resource set.</returns>
        private static ResourceSet CreateResourceSetES()
        {
            // Spanish texts, matching the German set ID for ID. Where a German message has
            // placeholders, the Spanish one has the same placeholders: {0} alone in the module ID
            // failure message, and {0} and {1} in the registration and ID update failures. The
            // position of a placeholder within the sentence may differ between languages, since it
            // is matched by index, not by order.
            return new LocalizationResourceSet
            {
                // CalculateNoahModuleId
                { CalculateNoahModuleIdLocalizationIds.MessageSetModuleIdsFailed, "No se han podido establecer los IDs del módulo de Noah.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}." },
                { CalculateNoahModuleIdLocalizationIds.StatusCalculatingNoahModuleId, "Asignando los IDs del módulo de Noah..." },
                
                // CheckNoahIsValid
                { CheckNoahIsValidLocalizationIds.StatusNoahGetVersion, "Verificando la versión de Noah..." },
                { CheckNoahIsValidLocalizationIds.MessagePresetInstallationFailed, "La preselección del tipo de instalación (Noah/independiente) no se ha realizado con éxito.\nLa instalación continúa." },
                
                // RegisterNoahModule
                { RegisterNoahModuleLocalizationIds.MessageRegistrationFailed, "Parece que ha fallado el registro del módulo en Noah.\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nNota: Este problema no debería afectar a la instalación independiente.\n\nSi el problema persiste contacte con su soporte local {1}.\n\nLa instalación continúa." },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModule, "Registro en NOAH -> Módulo..." },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModuleCompleted, "Registro en NOAH -> Módulo completado" },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModuleFailed, "Registro en NOAH -> Fallo en módulo" },
                
                // RegisterNoahSuperModule
                { RegisterNoahSuperModuleLocalizationIds.MessageRegistrationFailed, "Parece que ha fallado el registro del supermódulo en Noah.\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nNota: Este problema no debería afectar a la instalación independiente.\n\nSi el problema persiste contacte con su soporte local {1}.\n\nLa instalación continúa." },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModule, "Registro en NOAH -> Supermódulo..." },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModuleCompleted, "Registro en NOAH -> Supermódulo completado" },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModuleFailed, "Registro en NOAH -> Fallo en supermódulo" },
                
                // UnregisterNoahModule
                { UnregisterNoahModuleLocalizationIds.MessageUnregisterNormalModuleFailed, "Parece que ha fallado la desregistración del módulo en Noah.\nLa instalación continúa." },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModule, "Desregistro de NOAH -> Módulo..." },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModuleCompleted, "Desregistro de NOAH -> Módulo completado" },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModuleFailed, "Desregistro de NOAH -> Fallo en módulo" },
                
                // UnregisterNoahSuperModule
                { UnregisterNoahSuperModuleLocalizationIds.MessageUnregisterSuperModuleFailed, "Parece que ha fallado la desregistración del supermódulo en Noah.\nLa instalación continúa." },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModule, "Desregistro de NOAH -> Supermódulo..." },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModuleCompleted, "Desregistro de NOAH -> Supermódulo completado" },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModuleFailed, "Desregistro de NOAH -> Fallo en supermódulo" },
                
                // UpdateNoahIds
                { UpdateNoahIdsLocalizationIds.MessageUpdateNoahIdsActionFailed, "La actualización del ManufacturerID Noah ha fallado\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nNota: Este problema no debería afectar a la instalación independiente.\n\nSi el problema persiste contacte con su soporte local {1}.\n\nLa instalación continúa." },
                { UpdateNoahIdsLocalizationIds.MessageUpdateNoahIdsActionFailedFileNotFound, "No se ha podido encontrar el fichero UpdNoah.exe.\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nNota: Este problema no debería afectar a la instalación independiente.\n\nSi el problema persiste contacte con su soporte local {1}.\n\nLa instalación continúa." },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionFailed, "Actualización ManufacturerID Noah -> Fallo" },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionSuccessful, "Actualización ManufacturerID Noah -> Éxito" },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionWorking, "Actualización ManufacturerID Noah..." },
            };
        }

        /// <summary>
        /// Creates the resource set for "FR".
        /// </summary>
        /// <returns>A resource set.</returns>
        private static ResourceSet CreateResourceSetFR()
        {
            // French texts, again with the same IDs and placeholder indices as the other two sets.
            // The strings contain accented letters and typographic apostrophes as literal
            // characters, as do many German and Spanish ones. The source file must therefore stay
            // in an encoding the compiler reads correctly, or these texts will reach the installer
            // garbled.
            return new LocalizationResourceSet
            {
                // CalculateNoahModuleId
                { CalculateNoahModuleIdLocalizationIds.MessageSetModuleIdsFailed, "L’ID du module sous Noah n’a pas pu être défini.\nL’installation doit être annulée.\nRedémarrez votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {0}." },
                { CalculateNoahModuleIdLocalizationIds.StatusCalculatingNoahModuleId, "Mise d'ID du module Noah..." },
                
                // CheckNoahIsValid
                { CheckNoahIsValidLocalizationIds.StatusNoahGetVersion, "Vérification de la version de Noah..." },
                { CheckNoahIsValidLocalizationIds.MessagePresetInstallationFailed, "La sélection du type d’installation (Noah/Autonome) a échoué.\nL’installation va néanmoins se poursuivre." },
                
                // RegisterNoahModule
                { RegisterNoahModuleLocalizationIds.MessageRegistrationFailed, "Il semble que l’enregistrement du module sous Noah ait échoué.\nSi {0} ne fonctionne pas sous Noah veuillez le désinstaller, redémarrez votre ordinateur et relancez l’installation.\nInformation: L’installation autonome n’a pas dû être affectée par ce problème.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {1}.\n\nL’installation va néanmoins se poursuivre." },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModule, "Enregistrement sous NOAH -> Module..." },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModuleCompleted, "Enregistrement sous NOAH -> Module terminé" },
                { RegisterNoahModuleLocalizationIds.StatusRegisterNormalModuleFailed, "Enregistrement sous NOAH -> Module échec" },
                
                // RegisterNoahSuperModule
                { RegisterNoahSuperModuleLocalizationIds.MessageRegistrationFailed, "Il semble que l’enregistrement du supermodule sous Noah ait échoué.\nSi {0} ne fonctionne pas sous Noah veuillez le désinstaller, redémarrez votre ordinateur et relancez l’installation.\nInformation: L’installation autonome n’a pas dû être affectée par ce problème.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {1}.\n\nL’installation va néanmoins se poursuivre." },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModule, "Enregistrement sous NOAH -> Supermodule..." },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModuleCompleted, "Enregistrement sous NOAH -> Supermodule terminé" },
                { RegisterNoahSuperModuleLocalizationIds.StatusRegisterSuperModuleFailed, "Enregistrement sous NOAH -> Supermodule échec" },
                
                // UnregisterNoahModule
                { UnregisterNoahModuleLocalizationIds.MessageUnregisterNormalModuleFailed, "Il semble que le désenregistrement du module sous Noah ait échoué.\nLa désinstallation va néanmoins se poursuivre." },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModule, "Désenregistrement sous NOAH -> Module..." },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModuleCompleted, "Désenregistrement sous NOAH -> Module terminé" },
                { UnregisterNoahModuleLocalizationIds.StatusUnregisterNormalModuleFailed, "Désenregistrement sous NOAH -> Module échec" },
                
                // UnregisterNoahSuperModule
                { UnregisterNoahSuperModuleLocalizationIds.MessageUnregisterSuperModuleFailed, "Il semble que le désenregistrement du supermodule sous Noah ait échoué.\nLa désinstallation va néanmoins se poursuivre." },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModule, "Désenregistrement sous NOAH -> Supermodule..." },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModuleCompleted, "Désenregistrement sous NOAH -> Supermodule terminé" },
                { UnregisterNoahSuperModuleLocalizationIds.StatusUnregisterSuperModuleFailed, "Désenregistrement sous NOAH -> Supermodule échec" },
                
                // UpdateNoahIds
                { UpdateNoahIdsLocalizationIds.MessageUpdateNoahIdsActionFailed, "Les ManufacturerIDs Noah n'ont pas pu être mis à jour.\nSi {0} ne fonctionne pas sous Noah veuillez le désinstaller, redémarrez votre ordinateur et relancez l’installation.\nInformation: L’installation autonome n’a pas dû être affectée par ce problème.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {1}.\n\nL’installation va néanmoins se poursuivre." },
                { UpdateNoahIdsLocalizationIds.MessageUpdateNoahIdsActionFailedFileNotFound, "Le fichier UpdNoah.exe n’a pas pu être trouvé.\nSi {0} ne fonctionne pas sous Noah veuillez le désinstaller, redémarrez votre ordinateur et relancez l’installation.\nInformation: L’installation autonome n’a pas dû être affectée par ce problème.\n\nSi le problème persiste, veuillez contacter votre conseiller de support local {1}.\n\nL’installation va néanmoins se poursuivre." },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionFailed, "Mise à jour Noah ManufacturerID -> Echec" },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionSuccessful, "Mise à jour Noah ManufacturerID -> Réussi" },
                { UpdateNoahIdsLocalizationIds.StatusUpdateNoahIdsActionWorking, "Mise à jour Noah ManufacturerID..." },
            };
        }

        /// <summary>
        /// Creates the resource set for "NL".
        /// </summary>
        /// <returns>A resource set.</returns>
        private static ResourceSet CreateResourceSetNL()
        {
            return new LocalizationResourceSet
            {

            };
        }
    }
}
