/*
 * Runs the Noah install actions against in-process NoahHost, NoahServer and NoahInstallation
 * objects through HeadlessSession. These objects keep static state, so the constructor clears it
 * before every test and no modules, categories or versions carry over. The registration config is
 * read from NoahRegistration.xml in the test run's base directory. Each test also gets a temp
 * module directory of its own.
 */
using System;
using System.IO;
using System.Linq;
using Interop.Telvara.Installation;
using Interop.Telvara.ModuleServer;
using Interop.Telvara.Version;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Noah.NoahActions.CalculateNoahModuleId;
using Norlebex.Installation.Actions.Noah.NoahActions.CheckNoahIsValid;
using Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahModule;
using Norlebex.Installation.Actions.Noah.NoahActions.RegisterNoahSuperModule;
using Norlebex.Installation.Actions.Noah.NoahActions.UnregisterNoahModule;
using Norlebex.Installation.Actions.Tests;
using Xunit;

namespace Norlebex.Installation.Actions.Noah.Tests
{
    // The Noah actions against the Noah host stand-ins, with the registration config file of a
    // module (manufacturer 3, module 5, super module 9 holding module 5).
    public class NoahActionTests : IDisposable
    {
        /// <summary>
        /// The config file is looked up next to the test assembly at run time.
        /// </summary>
        private static readonly string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NoahRegistration.xml");
        private readonly string _moduleDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public NoahActionTests()
        {
            Directory.CreateDirectory(_moduleDirectory);
            // Reset clears the host state that the previous test may have filled.
            NoahHost.Reset();
            NoahInstallation.Modules.Clear();
            NoahInstallation.ModuleCategories.Clear();
        }

        public void Dispose()
        {
            Directory.Delete(_moduleDirectory, true);
        }

        [Fact]
        public void NoahModuleIdsAreCalculatedFromTheConfigFile()
        {
            HeadlessSession ids = HeadlessSession.Run<CalculateNoahModuleIdAction>("NoahConfigFile=" + ConfigFile, "NOAHINSTALLATION=1");
            // 196613 is 3 × 65536 + 5, so manufacturer 3 sits in the high 16 bits and module 5 in
            // the low 16 bits.
            Assert.Equal("196613", ids["CalculatedNoahModuleId"]);
            Assert.Equal("1234", ids["LegacyNoahModuleId"]);

            HeadlessSession missing = HeadlessSession.Run<CalculateNoahModuleIdAction>(
                "NoahConfigFile=" + Path.Combine(_moduleDirectory, "missing.xml"), "NOAHINSTALLATION=1", "CARollbackOff=1", "UILevel=2");
            Assert.Equal(ActionResult.UserExit, missing.Result);
        }

        [Fact]
        public void Noah3ServerVersionDecidesWhetherTheNoahInstallationIsAllowed()
        {
            // Version 3.7.1 is accepted: NoahVersion is set to its four-part form and
            // NOAHINSTALLATION to "1".
            NoahServer.Version = new System.Version(3, 7, 1, 0);
            HeadlessSession valid = HeadlessSession.Run<CheckNoahIsValidAction>("SetNoahInstallation=1");
            Assert.Equal("3.7.1.0", valid["NoahVersion"]);
            Assert.Equal("1", valid["NOAHINSTALLATION"]);

            // Version 3.4.0 is flagged as old, with NoahValid "0" and NoahOld "1".
            NoahServer.Version = new System.Version(3, 4, 0, 0);
            HeadlessSession old = HeadlessSession.Run<CheckNoahIsValidAction>("SetNoahInstallation=1");
            Assert.Equal("0", old["NoahValid"]);
            Assert.Equal("1", old["NoahOld"]);

            // With no version at all the action sets NoahNoVersion.
            NoahServer.Version = null;
            Assert.Equal("1", HeadlessSession.Run<CheckNoahIsValidAction>("SetNoahInstallation=1")["NoahNoVersion"]);
        }

        [Fact]
        public void ModuleAndSuperModuleAreRegisteredInNoahAndTheModuleUnregistered()
        {
            // The categories must be present before registering, because the module is expected to
            // land in Fitting.
            NoahInstallation.ModuleCategories.AddRange(new[] { "Measurement", "Fitting" });
            string[] registration = { "NoahConfigFile=" + ConfigFile, "ModuleDirectory=" + _moduleDirectory, "Version=2.1", "UILevel=2" };

            // Without Logo.dll in the module directory both registrations succeed but add no
            // module.
            Assert.Equal(ActionResult.Success, HeadlessSession.Run<RegisterNoahModuleAction>(registration).Result);
            Assert.Empty(NoahInstallation.Modules);
            Assert.Equal(ActionResult.Success, HeadlessSession.Run<RegisterNoahSuperModuleAction>(registration).Result);
            Assert.Empty(NoahInstallation.Modules);

            // With its logo beside it the module reaches Noah.
            File.WriteAllText(Path.Combine(_moduleDirectory, "Logo.dll"), string.Empty);
            Assert.Equal(ActionResult.Success, HeadlessSession.Run<RegisterNoahModuleAction>(registration).Result);
            Assert.Equal(ActionResult.Success, HeadlessSession.Run<RegisterNoahSuperModuleAction>(registration).Result);
            Interop.Telvara.Installation.Module module = NoahInstallation.Modules.Single(m => m.LocalID == 5);
            Interop.Telvara.Installation.Module superModule = NoahInstallation.Modules.Single(m => m.LocalID == 9);
            // The expected name ends in the Version property "2.1".
            Assert.Equal("Phoneme Test 2.1", module.Name);
            Assert.Equal("Fitting", module.Category.Name);
            Assert.Equal("Elroto Suite 2.1", superModule.Name);
            Assert.Equal(new short[] { 5 }, superModule.SubModules.Select(subModule => subModule.LocalID));
            // The host lists the module under its combined id 196613, as computed above.
            Assert.Contains(NoahHost.Modules, installed => installed.ModuleID == 196613);

            Assert.Equal(ActionResult.Success, HeadlessSession.Run<UnregisterNoahModuleAction>("NoahConfigFile=" + ConfigFile, "UILevel=2").Result);
            Assert.DoesNotContain(NoahHost.Modules, installed => installed.ModuleID == 196613);

            // A module id past 16 bits is refused while the installation server is open; the
            // refusal, not the server's release, is what the action reports.
            string rejected = Path.Combine(_moduleDirectory, "Rejected.xml");
            // 70000 is out of the 16-bit range of LocalID, so converting it throws
            // OverflowException.
            File.WriteAllText(rejected, File.ReadAllText(ConfigFile).Replace("<ModuleId>5</ModuleId>", "<ModuleId>70000</ModuleId>"));
            HeadlessSession refused = HeadlessSession.Run<RegisterNoahModuleAction>("NoahConfigFile=" + rejected, "ModuleDirectory=" + _moduleDirectory, "UILevel=2");
            // The action still returns Success, and the overflow shows up only in the error log
            // line.
            Assert.Equal(ActionResult.Success, refused.Result);
            Assert.Contains(refused.Session.LogLines, line => line.StartsWith("@@@@ E: Failed to register Noah module: System.OverflowException"));
        }
    }
}
