/*
 * Deferred installer action that installs the USB drivers described in a drivers configuration
 * file. It builds an InfFileManager, a RegistryAccess and a UsbDriverInstaller over the session
 * and installation directory. It then loads the drivers section from the config file and hands
 * everything to UsbDriverManager.Install. Progress is reported through localized status messages.
 * Any exception is logged and shown as a warning box, and the action returns NotExecuted instead
 * of Success.
 */
using System;
using System.Configuration;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Chinook.Installation.Common.CustomActions;
using Norlebex.Chinook.Installation.Drivers.CustomActions.InstallUsbDrivers;
using Norlebex.Chinook.Installation.Drivers.Configuration;
using Norlebex.Chinook.Installation.Drivers.Usb;
using Norlebex.Chinook.Installation.Drivers.Common;

namespace Norlebex.Chinook.Installation.Drivers.CustomActions.InstallUsbDrivers
{
    internal class InstallUsbDriversAction : CustomActionBase<IInstallUsbDriversActionParameters>
    {
        /// <summary>
        /// This overload takes prepared parameters and fixes the running mode to Deferred. The
        /// other overload builds the parameters from the session.
        /// </summary>
        internal InstallUsbDriversAction(ISession session, IInstallUsbDriversActionParameters parameters)
            : base(session, parameters, RunningModes.Deferred)
        {
        }

        internal InstallUsbDriversAction(ISession session)
            : this(session, new InstallUsbDriversActionParameters(session))
        {
        }

        protected override ActionResult ExecuteInternal()
        {
            try
            {
                var installationDirectory = Parameters.InstallationDirectory;

                Session.Status(LocalizationIds.StartingInstallation);

                var infFileManager = new InfFileManager(Session);
                var registryAccess = new RegistryAccess(Session);
                var usbDriverInstaller = new UsbDriverInstaller(infFileManager, registryAccess, installationDirectory, Session);

                // A missing section reaches UsbDriverManager as null.
                var driversConfig = GetSection<DriversConfigurationSection>(Parameters.ConfigFileFullPath, Parameters.ConfigSectionName);
                var usbDriverManager = new UsbDriverManager(infFileManager, usbDriverInstaller, Session, driversConfig);

                usbDriverManager.Install();

                Session.Status(LocalizationIds.InstallationSuccessful);
            }
            catch (Exception exc)
            {
                // The inner try keeps a failure while reporting, for example in ShowMessage, from
                // escaping the action. The result is NotExecuted either way.
                try
                {
                    Session.Status(LocalizationIds.InstallationFailed);
                    Session.ErrorFormat("Failed to install Usb drivers: {0}", exc);
                    Session.ShowMessage(LocalizationIds.InstallationFailedMessageBox, MessageIconType.Warning);

                    return ActionResult.NotExecuted; 
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// The cast uses 'as', so a missing section or a section of another type gives null instead
        /// of an exception.
        /// </summary>
        private static T GetSection<T>(string configFileName, string sectionName) where T : class
        {
            return GetConfiguration(configFileName).GetSection(sectionName) as T;
        }

        private static System.Configuration.Configuration GetConfiguration(string configFileName)
        {
            if (!File.Exists(configFileName))
            {
                throw new FileNotFoundException("Configuration file missing", configFileName);
            }

            // The drivers file is opened as the machine configuration. It is therefore read by
            // itself, without application or user configuration layered over it.
            var map = new ConfigurationFileMap { MachineConfigFilename = configFileName };
            return ConfigurationManager.OpenMappedMachineConfiguration(map);
        }
    }
}
