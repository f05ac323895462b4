/*
 * Drives one real installer action of each family through HeadlessSession.Run and passes its
 * inputs as "Name=Value" session properties. Each test then checks the ActionResult and reads
 * output properties back through the session indexer. The file and folder tests work in a temp
 * directory that is created per instance and deleted in Dispose. The registry test creates its own
 * key under LocalMachine and removes it even when an assertion fails. The distributor test builds
 * its sessions with CustomActionRunner.Program.CreateSession and checks that a key made by one
 * action is read back by the other.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Norlebex.Installation.Actions.General.Application.CheckIfProcessIsRunning;
using Norlebex.Installation.Actions.General.Application.LaunchExecutable;
using Norlebex.Installation.Actions.General.Application.ValidateInstallDirectory;
using Norlebex.Installation.Actions.General.Files.BackupOrRestoreFile;
using Norlebex.Installation.Actions.General.Files.CopyFileOrDirectory;
using Norlebex.Installation.Actions.General.Files.DeleteFilesOrDirectory;
using Norlebex.Installation.Actions.General.Media.CompareMediaVersions;
using Norlebex.Installation.Actions.General.Registry.ModifyRegistry;
using Norlebex.Installation.Actions.General.Registry.ReadFromRegistry;
using Norlebex.Installation.Actions.Tests;
using Xunit;

namespace Norlebex.Installation.Actions.General.Tests
{
    // One job per action family, each with one harmless mistake the action checks for. Actions that
    // show a status text run headless (HeadlessSession); the distributor actions show none and run
    // through their ActionTable entries.
    public class ActionFamilyTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as 32 hex digits without hyphens.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ActionFamilyTests()
        {
            Directory.CreateDirectory(_directory);
        }

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void RegistryValueIsSavedReadAndDeletedUnderLocalMachine()
        {
            // A new key name on every run keeps runs from seeing each other's values.
            string path = @"SOFTWARE\NorlebexTests" + Guid.NewGuid().ToString("N");
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(path).Close();
            // Every call runs the save or delete with Validate=True against the same key and
            // value, and only the Mode changes.
            Func<string, ActionResult> modify = mode => HeadlessSession.Run<ModifyRegistryAction>(
                "FullRegistryPath=" + path, "KeyName=TAILORING", "ValueToSaveOrDelete=EnableTailoring", "Mode=" + mode, "Validate=True").Result;
            try
            {
                // Lowercase "save" fails where "Save" succeeds, so the Mode value is matched with
                // case.
                Assert.Equal(ActionResult.Failure, modify("save"));
                Assert.Equal(ActionResult.Success, modify("Save"));
                // The value was written under TAILORING and is read back under Tailoring. Registry
                // value names do not depend on case, so the read still finds it.
                Assert.Equal("EnableTailoring", HeadlessSession.Run<ReadFromRegistryAction>("FullRegistryPath=" + path, "KeyName=Tailoring")["OutputValue"]);

                Assert.Equal(ActionResult.Success, modify("Delete"));
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path))
                {
                    // Delete removes the value but leaves the key itself, which now holds no
                    // values.
                    Assert.Empty(key.GetValueNames());
                }
            }
            finally
            {
                // The finally block removes the test key even when an assertion above fails.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(path);
            }
        }

        [Fact]
        public void FileIsBackedUpAndRestoredOnlyFromItsBakFile()
        {
            string file = Path.Combine(_directory, "app.config");
            File.WriteAllText(file, "settings");
            Func<string, string, ActionResult> run = (path, mode) => HeadlessSession.Run<BackupOrRestoreFileAction>("FilePath=" + path, "Mode=" + mode).Result;

            // Restore given the original file, not its .bak, does nothing and returns NotExecuted.
            Assert.Equal(ActionResult.NotExecuted, run(file, "Restore"));
            Assert.Equal(ActionResult.Success, run(file, "Backup"));
            // Backup moves the file away, so nothing is left at the original path.
            Assert.False(File.Exists(file));
            // Restore is given the .bak path and puts the content back under the name without
            // .bak.
            Assert.Equal(ActionResult.Success, run(file + ".bak", "Restore"));
            Assert.Equal("settings", File.ReadAllText(file));
        }

        [Fact]
        public void FolderGivenWithATrailingSeparatorIsDeletedWithItsContent()
        {
            string folder = Path.Combine(_directory, "Old Data");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(folder).FullName, "app.config"), "settings");

            Assert.Equal(ActionResult.Success, HeadlessSession.Run<DeleteFilesOrDirectoryAction>(
                "DirectoryPath=" + folder + Path.DirectorySeparatorChar, "Files=", "UILevel=2").Result);
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void InstallDirectoryIsRefusedOnceItHoldsAnExe()
        {
            Func<HeadlessSession> validate = () => HeadlessSession.Run<ValidateInstallDirectoryAction>(
                "InstallationDirectory=" + _directory, "IllegalCharacters=|;*", "UILevel=2");
            // The fresh, empty directory passes and VerifyResult is "1".
            Assert.Equal("1", validate()["VerifyResult"]);

            // An empty Setup.exe is enough for the directory to be refused.
            File.WriteAllText(Path.Combine(_directory, "Setup.exe"), string.Empty);
            HeadlessSession refused = validate();
            Assert.Equal(ActionResult.Failure, refused.Result);
            Assert.Equal("0", refused["VerifyResult"]);
        }

        [Fact]
        public void ExecutableIsLaunchedAndARunningProcessCancelsTheInstallation()
        {
            // The shell exits with code 3, which comes back in ProcessResult while the action
            // still reports Success.
            HeadlessSession launched = HeadlessSession.Run<LaunchExecutableAction>("FullPath=/bin/sh", "Parameters=-c 'exit 3'");
            Assert.Equal(ActionResult.Success, launched.Result);
            Assert.Equal("3", launched["ProcessResult"]);
            // No Setup.exe was created in this test's fresh directory, so launching it fails.
            Assert.Equal(ActionResult.Failure, HeadlessSession.Run<LaunchExecutableAction>("FullPath=" + Path.Combine(_directory, "Setup.exe"), "UILevel=2").Result);

            // The test process itself is surely running, so the check finds it, fails and sets
            // AppRunning to "1".
            HeadlessSession running = HeadlessSession.Run<CheckIfProcessIsRunningAction>("applicationName=" + Process.GetCurrentProcess().ProcessName, "UILevel=2");
            Assert.Equal(ActionResult.Failure, running.Result);
            Assert.Equal("1", running["AppRunning"]);
        }

        [Fact]
        public void MediaVersionsAreComparedAndAMalformedVersionFails()
        {
            // Media 2.0.5 is below the required 2.1.0 and gives status "1". Sounds 1.2.0 is above
            // the required 1.0.0 and gives "2".
            HeadlessSession compared = HeadlessSession.Run<CompareMediaVersionsAction>(
                "RequiredMediaVersion=2.1.0", "MEDIAVERSION=2.0.5", "RequiredSoundsVersion=1.0.0", "SOUNDSVERSION=1.2.0");
            Assert.Equal("1", compared["MediaStatus"]);
            Assert.Equal("2", compared["SoundsStatus"]);

            HeadlessSession malformed = HeadlessSession.Run<CompareMediaVersionsAction>(
                "RequiredMediaVersion=2.1.0", "MEDIAVERSION=0.0.0", "RequiredSoundsVersion=1.0.0", "SOUNDSVERSION=1");
            Assert.Equal(ActionResult.Failure, malformed.Result);
            Assert.Equal("0", malformed["MediaStatus"]);
        }

        [Fact]
        public void MediaThatIsNotInstalledHasStatusZeroAndTheSoundsAreStillCompared()
        {
            // With no MEDIAVERSION at all the action still succeeds, and the sounds are compared
            // as in the previous test.
            HeadlessSession compared = HeadlessSession.Run<CompareMediaVersionsAction>("RequiredMediaVersion=2.1.0", "RequiredSoundsVersion=1.0.0", "SOUNDSVERSION=1.2.0");
            Assert.Equal(ActionResult.Success, compared.Result);
            Assert.Equal("0", compared["MediaStatus"]);
            Assert.Equal("2", compared["SoundsStatus"]);
        }

        [Fact]
        public void RecursiveCopyKeepsTheSubfolders()
        {
            string source = Path.Combine(_directory, "Source");
            Directory.CreateDirectory(Path.Combine(source, "de"));
            Directory.CreateDirectory(Path.Combine(source, "fr"));
            File.WriteAllText(Path.Combine(source, "de", "Texts.xml"), "de");
            File.WriteAllText(Path.Combine(source, "fr", "Texts.xml"), "fr");

            string target = Path.Combine(_directory, "Target");
            // The target folder does not exist before the copy, and RecursiveCopy=1 recreates the
            // de and fr subfolders under it.
            Assert.Equal(ActionResult.Success, HeadlessSession.Run<CopyFileOrDirectoryAction>("SourceLocation=" + source, "TargetLocation=" + target, "RecursiveCopy=1").Result);
            Assert.Equal("de", File.ReadAllText(Path.Combine(target, "de", "Texts.xml")));
            Assert.Equal("fr", File.ReadAllText(Path.Combine(target, "fr", "Texts.xml")));
        }

        [Fact]
        public void DistributorKeyIsPresetFromThePreviousInstallationAndVerified()
        {
            Session preset = CustomActionRunner.Program.CreateSession(new[]
            {
                "Manufacturer=Elroto", "PREV_DISTRIBUTOR=NHS", "PREV_FEATUREKEYS=AD-NOAH-Action;", "C_INSTALLATIONKEY=undefined"
            });
            // Preset builds INSTALLATIONKEY from the previous distributor and feature keys,
            // because C_INSTALLATIONKEY is "undefined".
            Assert.Equal(ActionResult.Success, ActionTable.PresetDistributorSettings(preset));

            // The key made by the preset goes into a new session, and verification must give back
            // the same distributor and feature keys.
            Session verified = CustomActionRunner.Program.CreateSession(new[] { "Manufacturer=Elroto", "UILevel=2", "INSTALLATIONKEY=" + preset["INSTALLATIONKEY"] });
            Assert.Equal(ActionResult.Success, ActionTable.VerifyDistributorSettings(verified));
            Assert.Equal("NHS", verified["DISTRIBUTOR"]);
            Assert.Equal("AD-NOAH-Action;", verified["FEATUREKEYS"]);

            // One key that is not allowed drops all feature keys.
            Session bogus = CustomActionRunner.Program.CreateSession(new[]
            {
                "Manufacturer=Elroto", "PREV_DISTRIBUTOR=NHS", "PREV_FEATUREKEYS=AD-NOAH-Action;Bogus;", "C_INSTALLATIONKEY=undefined"
            });
            Assert.Equal(ActionResult.Success, ActionTable.PresetDistributorSettings(bogus));
            // Once Bogus drops the feature keys, the preset must still succeed and give this fixed
            // key.
            Assert.Equal("NH514LSU", bogus["INSTALLATIONKEY"]);

            Session refused = CustomActionRunner.Program.CreateSession(new[] { "Manufacturer=Elroto", "UILevel=2", "INSTALLATIONKEY=ABCD1234" });
            // A key that does not verify fails the action and leaves DistributorOK empty.
            Assert.Equal(ActionResult.Failure, ActionTable.VerifyDistributorSettings(refused));
            Assert.Equal(string.Empty, refused["DistributorOK"]);
        }
    }
}
