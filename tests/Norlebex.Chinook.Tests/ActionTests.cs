/*
 * Runs one custom action of each installer family against a Session that
 * CustomActionRunner.Program.CreateSession builds from "name=value" arguments, and checks the
 * returned ActionResult together with the properties set or the lines logged. A leading
 * "--deferred" makes the values reach the action as deferred data rather than as session
 * properties. The tests share outside state: temporary folders, a uniquely named key under
 * HKEY_LOCAL_MACHINE that is removed in a finally block, and the static NoahServer.Version.
 */
using System;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Chinook.Auxiliaries;
using Norlebex.Chinook.Installation.Drivers.CustomActions;
using Norlebex.Chinook.Noah;
using Norlebex.Chinook.Preparation;
using Xunit;

namespace Norlebex.Chinook.Tests
{
    // One entry point of each action family, on a session built as the runner builds it. No display
    // is needed: these paths show no status text (NoahUpdate's fails into its catch without one)
    // and, with UILevel 2, no message box.
    public class ActionTests
    {
        /// <summary>
        /// Arguments pass through unchanged, so each test states the session exactly as the
        /// installer would hand it over.
        /// </summary>
        private static Session CreateSession(params string[] arguments)
        {
            return CustomActionRunner.Program.CreateSession(arguments);
        }

        [Fact]
        public void AuxiliariesDeleteXmlsDeletesTheXmlFilesAndLetsSetupGoOnWhenTheFolderIsMissing()
        {
            // A random folder under the temp path keeps parallel or repeated runs from seeing each
            // other's files.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "AppVersion.xml"), "<AppVersion />");
            File.WriteAllText(Path.Combine(folder, "keep.txt"), "");

            Assert.Equal(ActionResult.Success, Patch.DeleteXMLs(CreateSession("--deferred", "fileLocation=" + folder)));
            // Only the .xml file goes; keep.txt proves the action does not empty the whole folder.
            Assert.Equal(new[] { Path.Combine(folder, "keep.txt") }, Directory.GetFiles(folder));

            // A missing folder yields NotExecuted rather than Failure, so the installation
            // continues.
            Assert.Equal(ActionResult.NotExecuted, Patch.DeleteXMLs(CreateSession("--deferred", "fileLocation=" + Path.Combine(folder, "missing"))));
        }

        [Fact]
        public void PreparationGetUniqueInstallSubDirTakesTheLastFolderAndLetsSetupGoOnWithoutOne()
        {
            // The trailing backslash must not yield an empty name: the last non-empty folder,
            // "Target", is taken.
            Session session = CreateSession(@"INSTALLDIR=C:\Program Files\Elroto\Target\", "UILevel=2");
            Assert.Equal(ActionResult.Success, InstallDir.GetUniqueInstallSubDir(session));
            Assert.Equal("Target", session["UniqueInstallSubDir"]);

            Session withoutFolder = CreateSession(@"INSTALLDIR=\", "UILevel=2");
            // "\" names no folder at all, so the action reports NotExecuted and SetProperties
            // stays empty.
            Assert.Equal(ActionResult.NotExecuted, InstallDir.GetUniqueInstallSubDir(withoutFolder));
            Assert.Empty(withoutFolder.SetProperties);
        }

        [Fact]
        public void PreparationVerifyInstallDirAcceptsANewFolderNamedLikeAnInstalledInstance()
        {
            // A fresh manufacturer name keeps this key apart from any real product, and writing
            // under HKEY_LOCAL_MACHINE needs administrator rights.
            string manufacturer = "NorlebexTests" + Guid.NewGuid().ToString("N");
            string installed = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Target")).FullName;
            using (Microsoft.Win32.RegistryKey instances = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\" + manufacturer + @"\Target\Install\Instances"))
            {
                // Registers an installed instance whose folder is also named "Target" but lies at
                // a different random path from the INSTALLDIR below.
                instances.SetValue("1", installed);
            }
            try
            {
                Session session = CreateSession("Manufacturer=" + manufacturer, "ProductFamily=Target", "UniqueInstallSubDir=Target", "UILevel=2",
                    "INSTALLDIR=" + Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Target"));
                Assert.Equal(ActionResult.Success, InstallDir.VerifyInstallDir(session));
                Assert.Equal("OK", session["VerifyInstallDirResult"]);
            }
            finally
            {
                // Removes the whole manufacturer tree even when an assertion fails.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\" + manufacturer);
            }
        }

        [Fact]
        public void PreparationPresetDistributorSettingsKeepsFeatureKeysOnlyWhenEachIsAllowed()
        {
            Func<string, string> preset = featureKeys =>
            {
                Session session = CreateSession("Manufacturer=Argosy", "PREV_DISTRIBUTOR=Argosy", "PREV_FEATUREKEYS=" + featureKeys, "C_INSTALLATIONKEY=undefined");
                Assert.Equal(ActionResult.Success, Distributor.PresetDistributorSettings(session));
                return session["INSTALLATIONKEY"];
            };
            // One allowed key gives the manufacturer followed by that key and a trailing space.
            Assert.Equal("Argosy AD-NOAH-Action ", preset("AD-NOAH-Action;"));
            // A single unknown key ("Bogus") drops every key, leaving just the manufacturer.
            Assert.Equal("Argosy", preset("AD-NOAH-Action;Bogus;"));
        }

        [Fact]
        public void NoahUpdateReportsItsFailureInTheProductLanguageWithoutABoxInASilentInstall()
        {
            // Without supportDir (or without a display for the status text) the action fails; its
            // message reads language and UI level from CustomActionData.
            Session session = CreateSession("--deferred", "cARollbackOff=0", "manufacturer=Elroto", "prodLang=1031", "uILevel=2", "orgProdName=Target");

            Assert.Equal(ActionResult.Failure, NoahUtilities.NoahUpdate(session));
            // prodLang 1031 is German, so the error text is expected in German.
            Assert.Contains(session.LogLines, line => line.Contains("Dialog shows error: Die ManufacturerIDs von Noah"));
            // UILevel 2 is Windows Installer's silent level, so the message is only logged.
            Assert.Contains(session.LogLines, line => line.Contains("messages not displayed because of UI level"));
        }

        [Fact]
        public void NoahGetVersionReadsTheNoah3ServerWhenNoah4IsNotFlaggedAsInstalled()
        {
            // Sets the static version the Noah 3 server reports; it stays set for any later test
            // that reads it.
            Interop.Telvara.Version.NoahServer.Version = new System.Version(3, 7, 1, 0);
            // N4_INSTALLED holds a registry DWORD as "#1"; a bare "1" is not taken for Noah 4.
            Session session = CreateSession("N4_INSTALLED=1", "N4_VERSION=4.12");

            Assert.Equal(ActionResult.Success, GetNoahVersion.NoahGetVersion(session));
            Assert.Equal("3", session["NVM"]);
            // NVM holds only the major number, while NoahVersion holds the full version in
            // parentheses.
            Assert.Equal("(3.7.1.0)", session["NoahVersion"]);
        }

        [Fact]
        public void DriversInstallUsbDriversFailsBeforeInstallingWithoutTheInstallationDirectory()
        {
            Session session = CreateSession("--deferred", "UILevel=2");

            Assert.Equal(ActionResult.Failure, ActionTable.InstallUsbDrivers(session));
            Assert.Contains("Error:Installation directory not specified. Key: InstallDir", session.LogLines);
            // No "Debug:Execute action" line shows that the action stopped before starting any
            // driver step.
            Assert.DoesNotContain(session.LogLines, line => line.StartsWith("Debug:Execute action"));
        }
    }
}
