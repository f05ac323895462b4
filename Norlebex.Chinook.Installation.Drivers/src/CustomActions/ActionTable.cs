/*
 * Provides the Windows Installer entry point InstallUsbDrivers and the translated texts its action
 * shows. The entry point hands the installer session and a factory for InstallUsbDriversAction to
 * ExecuteAction from the base class. With them goes a resource manager built once, on first use,
 * from four resource sets. Each set maps the same four localization ids to German, Spanish, French
 * or Dutch text. The ids cover the status at start, success, failure and the failure message box.
 * LocalizationIds itself carries English default texts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Chinook.Installation.Common;
using Norlebex.Chinook.Installation.Common.CustomActions;
using Norlebex.Chinook.Installation.Common.Localization;
using Norlebex.Chinook.Installation.Drivers.CustomActions.InstallUsbDrivers;

namespace Norlebex.Chinook.Installation.Drivers.CustomActions
{
    public sealed class ActionTable : ActionTableBase
    {
        /// <summary>
        /// Lazy delays building the resource sets until the first custom action call. Its default
        /// thread-safe mode means concurrent first calls still create the manager once.
        /// </summary>
        private static readonly Lazy<IResourceManager> ResourceManager;

        static ActionTable()
        {
            ResourceManager = new Lazy<IResourceManager>(CreateResourceManager);
        }

        /// <summary>
        /// The CustomAction attribute marks this static method as an installer custom action entry
        /// point. It returns whatever ActionResult ExecuteAction produces.
        /// </summary>
        [CustomAction]
        public static ActionResult InstallUsbDrivers(Session realSession)
        {
            // The lambda receives an ISession from ExecuteAction. The single-argument constructor
            // turns it into an action whose parameters are read from that session.
            return ExecuteAction(ResourceManager.Value, realSession, session => new InstallUsbDriversAction(session));
        }

        /// <summary>
        /// Builds a new manager on every call. Dictionary keys are two-letter language names, each
        /// mapped to one of the sets below.
        /// </summary>
        internal static LocalizationResourceManager CreateResourceManager()
        {
            var resourceSets = new Dictionary<string, System.Resources.ResourceSet>()
                                   {
                                       {"de", CreateResourceSetDE()},
                                       {"es", CreateResourceSetES()},
                                       {"fr", CreateResourceSetFR()},
                                       {"nl", CreateResourceSetNL()},
                                   };

            return new LocalizationResourceManager(resourceSets);
        }

        /// <summary>
        /// German texts. The \n in the message-box entry splits it over two lines.
        /// </summary>
        private static System.Resources.ResourceSet CreateResourceSetDE()
        {
            var localizationResourceSet = new LocalizationResourceSet
												  {
													  {LocalizationIds.StartingInstallation, "USB Treiber installieren..."},
													  {LocalizationIds.InstallationSuccessful, "USB Treiber Installation erfolgreich"},
													  {LocalizationIds.InstallationFailedMessageBox, "Die USB-Treiberinstallation war nicht erfolgreich.\nDie Installation wird fortgesetzt."},
													  {LocalizationIds.InstallationFailed, "USB Treiber Installation fehlgeschlagen"},
												  };
            
            return localizationResourceSet;
        }

        /// <summary>
        /// Spanish texts for the same four ids. A space follows the line break in the message-box
        /// entry.
        /// </summary>
        private static System.Resources.ResourceSet CreateResourceSetES()
        {
            var localizationResourceSet = new LocalizationResourceSet
                                                  {
                                                      {LocalizationIds.StartingInstallation, "Configurando drivers USB..."},
                                                      {LocalizationIds.InstallationSuccessful, "Driver USB configurado con éxito"},
                                                      {LocalizationIds.InstallationFailedMessageBox, "El procedimiento de instalación del driver USB no se ha realizado con éxito.\n La instalación continúa."},
                                                      {LocalizationIds.InstallationFailed, "Fallo al configurar driver USB"},
                                                  };

            return localizationResourceSet;
        }

        /// <summary>
        /// French texts for the same four ids. The starting-status entry begins with a space.
        /// </summary>
        private static System.Resources.ResourceSet CreateResourceSetFR()
        {
            var localizationResourceSet = new LocalizationResourceSet
                                                  {
                                                      {LocalizationIds.StartingInstallation, " Installation des pilotes USB..."},
                                                      {LocalizationIds.InstallationSuccessful, "L’installation du pilote USB a réussi"},
                                                      {LocalizationIds.InstallationFailedMessageBox, "La procédure d’installation du pilote USB a échoué.\nL’installation va néanmoins se poursuivre."},
                                                      {LocalizationIds.InstallationFailed, "L’installation du driver USB a échoué"},
                                                  };

            return localizationResourceSet;
        }

        /// <summary>
        /// Dutch texts for the same four ids, with a line break in the message-box entry.
        /// </summary>
        private static System.Resources.ResourceSet CreateResourceSetNL()
        {
            var localizationResourceSet = new LocalizationResourceSet
                                                  {
                                                      {LocalizationIds.StartingInstallation, "Opzetten van USB drivers..."},
                                                      {LocalizationIds.InstallationSuccessful, "USB driver setup succesvol"},
                                                      {LocalizationIds.InstallationFailedMessageBox, "TDe installatie procedure van de USB driver was niet succesvol.\nDe installatie gaat verder."},
                                                      {LocalizationIds.InstallationFailed, "USB driver setup is mislukt"},
                                                  };

            return localizationResourceSet;
        }
    }
}
