/*
 * Exercises four general services, each through a fresh Host: saving and reloading a session
 * template configuration set, global settings written through to the recorded application
 * settings, zipping support files to the desktop, and forced close. Each test resolves services
 * with host.Get. It checks their effects on the recorded proxies' Values or on files under the
 * host's temp root, which Dispose removes when the using block ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Xunit;
using PhonemeTest.TestSupport;

namespace PhonemeTest.ApplicationServices.Tests
{
    public class GeneralServicesTests
    {
        [Fact]
        public void TestConfigurationSavedToTheConfigFolderIsWhatTheNextStartLoads()
        {
            using (var host = new Host())
            {
                var service = host.Get<ISessionTemplateConfigurationService>();
                // A fresh host starts from a configuration set whose first template is named
                // Default.
                Assert.Equal("Default", service.CurrentConfigurationSet.SessionTemplateConfigurations[0].Name);
                service.CurrentConfigurationSet.SessionTemplateConfigurations[0].Name = "Clinic";
                // The file goes into the config folder under the test config file name, which is
                // the file the next resolved service loads.
                var file = Path.Combine(host.Environment.ConfigFolder, host.Environment.TestConfigFileName);
                service.SaveCurrentConfigurationSet(file);

                // Resolved by its concrete type. The next assertion expects it to show the name
                // saved above, so the saved file must be the one it loads.
                var next = (ISessionTemplateConfigurationService)host.Container.Resolve(typeof(SessionTemplateConfigurationService));
                Assert.Equal("Clinic", next.CurrentConfigurationSet.SessionTemplateConfigurations[0].Name);

                // A file that holds no configuration leaves the default one open.
                File.WriteAllText(file, "no configuration");
                // LoadConfigurationSet reports content it cannot read by returning false, not by
                // throwing.
                Assert.False(next.LoadConfigurationSet(file));
                Assert.Equal("Default", next.CurrentConfigurationSet.SessionTemplateConfigurations[0].Name);
            }
        }

        [Fact]
        public void GlobalSettingsAreStoredInTheApplicationSettingsAndOnlySpecificLanguagesSwitchTheTranslations()
        {
            using (var host = new Host())
            {
                var settings = host.Get<IGlobalSettings>();
                // Collects, in order, the property names the global settings object raises, to
                // check which setters notify.
                var changed = new List<string>();
                ((INotifyPropertyChanged)settings).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
                settings.MaxSystemOutput = 100;
                settings.AnonymousStatisticsAllowed = false;
                host.Get<ISoundSystemSettings>().AuricalVolume = 0.5;
                // All three values land in host.Settings.Values under their property names,
                // including the volume set through ISoundSystemSettings, so both settings services
                // write to the same application settings.
                Assert.Equal(new object[] { 100, false, 0.5 }, new[] { "MaxSystemOutput", "AnonymousStatisticsAllowed", "AuricalVolume" }.Select(n => host.Settings.Values[n]));

                // de-DE is a specific culture and fr a neutral one. Both are stored, but only the
                // specific one reaches the translation manager's ChangeLanguage.
                settings.Language = CultureInfo.GetCultureInfo("de-DE");
                settings.Language = CultureInfo.GetCultureInfo("fr");
                Assert.Equal("fr", ((CultureInfo)host.Settings.Values["Language"]).Name);
                Assert.Equal(new[] { "de-DE" }, host.Translations.Of("ChangeLanguage").Select(a => ((CultureInfo)a[0]).Name));
                // AuricalVolume is absent because only the global settings object's
                // PropertyChanged is observed. Language appears once per assignment.
                Assert.Equal(new[] { "MaxSystemOutput", "AnonymousStatisticsAllowed", "Language", "Language" }, changed);
            }
        }

        [Fact]
        public void SupportLogsAreZippedToTheDesktopAndAMissingDesktopIsReported()
        {
            using (var host = new Host())
            {
                var messages = new Calls<IMessageDisplayWorkflowController>();
                // Registered before the save service is resolved at 137, so the service gets this
                // recorder. Use replaces any earlier mapping for the interface.
                host.Use(messages.Object);
                // One file goes in each of the logging, settings and config folders, and the zip
                // is expected to hold exactly these three.
                File.WriteAllText(Path.Combine(host.Environment.LoggingFolder, "PhonemeTest.log"), "log");
                File.WriteAllText(Path.Combine(host.Environment.SettingsFolder, "User.settings"), "settings");
                File.WriteAllText(Path.Combine(host.Environment.ConfigFolder, "Default.config"), "config");
                var desktop = Path.Combine(host.Environment.Root, "Desktop");
                // Environment here is System.Environment, since this class has no field of that
                // name. The variable points the desktop at a folder under the temp root that does
                // not exist yet.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
                var command = host.Get<ISaveLogfilesService>().SaveLogfilesToDesktopCommand;

                // With the desktop folder missing, the command shows the failure message and
                // writes no zip.
                command.Execute(null);
                Assert.Equal("PhonemeTest.UserInterface.General.Workflows.SaveLogfilesFailedMessage", messages.Of("ShowMessage").Single()[0]);

                Directory.CreateDirectory(desktop);
                command.Execute(null);
                Assert.Equal("PhonemeTest.UserInterface.General.Workflows.SaveLogfilesSuccessfulMessage", messages.Of("ShowMessage").Last()[0]);
                // Single requires the second run to have written exactly one file that matches the
                // support-info name pattern.
                using (var zip = ZipFile.OpenRead(Directory.GetFiles(desktop, "SupportInfo PhonemeTest *.zip").Single()))
                {
                    Assert.Equal(new[] { "Default.config", "PhonemeTest.log", "User.settings" }, zip.Entries.Select(e => e.Name).OrderBy(n => n));
                }
            }
        }

        [Fact]
        public void ForcedCloseAsksTheHostToCloseAndIsThenAllowedUnlessACalibratedTestRuns()
        {
            using (var host = new Host())
            {
                // Forced close raises exactly one RequestClose on the hosting environment
                // recorder.
                host.Get<IApplicationExitService>().InitiateForcedClose();
                Assert.Single(host.Shell.Of("RequestClose"));
                Assert.True(host.Get<IApplicationExit>().Close());

                // These Values answer the views controller's properties. With both flags set, the
                // same Close call returns false, so the answer depends on the controller's state
                // at the time of the call.
                host.Views.Values["IsRunningSessionActive"] = true;
                host.Views.Values["IsCalibratedSoundActive"] = true;
                Assert.False(host.Get<IApplicationExit>().Close());
            }
        }
    }
}
