/*
 * Builds a LogFacilitiesManager from the LogConfiguration section of a Logging.config file placed
 * beside the test assembly, with an adjuster that strips the product prefix from category names.
 * The tests write through the named writers the manager resolves and then check either the log
 * file's text or the severity each category receives from the configuration.
 */
using System;
using System.Configuration;
using System.IO;
using Norlebex.Core.Logging.Config;
using Norlebex.Core.Logging.Infrastructure;
using Xunit;

namespace Norlebex.Core.Logging.Tests
{
    public class LogFacilitiesManagerTests
    {
        // As the program's own adjuster (PhonemeTest.Infrastructure): strips the product prefix.
        class Adjuster : ICategoryNameAdjuster
        {
            /// <summary>
            /// Replace removes the prefix wherever it occurs: "Norlebex.PhonemeTest.Log.Writer"
            /// becomes "Log.Writer".
            /// </summary>
            public string AdjustCategoryName(string categoryName) { return categoryName.Replace("Norlebex.PhonemeTest.", ""); }
        }

        static LogFacilitiesManager Configure(string logFolder)
        {
            // The file is looked up in the test's base directory, so Logging.config must be copied
            // to the output folder.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logging.config") };
            var section = (LogConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("LogConfiguration");
            var manager = new LogFacilitiesManager(logFolder, new Adjuster());
            // The section must configure the manager before any writer is resolved, or the writers
            // would not see its severities.
            section.Configure(manager);
            return manager;
        }

        static void Write(LogFacilitiesManager manager, string category, LogSeverity severity, string message)
        {
            var writer = manager.ResolveNamedLogWriter(category);
            // Passing writer.Category means the entry carries the adjusted name, not the raw one.
            writer.WriteLog(new LogEventArgs(writer.Category, severity, message, null, null, null, DateTime.Now));
        }

        [Fact]
        public void EachServiceWritesToTheLogFileAtItsOwnSeverity()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            try
            {
                using (var manager = Configure(folder))
                {
                    Write(manager, "Quiet", LogSeverity.Debug, "quiet debug");
                    Write(manager, "Quiet", LogSeverity.Error, "quiet error");
                    Write(manager, "Chatty", LogSeverity.Debug, "chatty debug");
                }
                // The file is read only after the using block has disposed the manager, which the
                // test relies on to have the entries written out.
                var log = File.ReadAllText(Path.Combine(folder, "test.log"));
                Assert.DoesNotContain("quiet debug", log);
                // The expected lines pad the severity name to eight characters before the
                // category.
                Assert.Contains("Error   Quiet: quiet error", log);
                Assert.Contains("Debug   Chatty: chatty debug", log);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PatternsDefaultsAndDisabledLoggingSetTheSeverity()
        {
            using (var manager = Configure(Path.GetTempPath()))
            {
                var patterned = manager.ResolveNamedLogWriter("Norlebex.PhonemeTest.Log.Writer");
                Assert.Equal("Log.Writer", patterned.Category);
                // The configuration matches this category by a pattern and gives it Error;
                // "Logger" matches nothing and gets the default, Info.
                Assert.Equal(LogSeverity.Error, patterned.Severity);
                Assert.Equal(LogSeverity.Info, manager.ResolveNamedLogWriter("Logger").Severity);
                manager.IsLoggingEnabled = false;
                // With logging disabled even Fatal is excluded, so nothing is written whatever the
                // configured level.
                Assert.False(manager.ResolveNamedLogWriter("Chatty").Severity.IncludesFatal());
            }
        }
    }
}
