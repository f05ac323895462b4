/*
 * Reads the sections of several configuration files in parallel, with one task per file, and hands
 * back their combined list. Either StartLoading or the first read of ConfigurationSections starts
 * the tasks. That first read then blocks until every file is done and concatenates the results in
 * the order the file names were passed. The lazy wrapper ensures the merge runs once, and the
 * _loadingStarted flag stops a second start from launching duplicate tasks. With no file names the
 * list is simply empty.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public sealed class ParallelConfigurationSettingsProvider : IConfigurationSectionsProviderControl
    {
        private readonly string[] _configFiles;
        private readonly LazyWrapper<List<ConfigurationSection>> _configurationSections;
        private Task<List<ConfigurationSection>>[] _loadingTasks;
        private bool _loadingStarted;

        public ParallelConfigurationSettingsProvider(params string[] configFiles)
        {
            _configFiles = Guard.ArgumentNotNull(configFiles, "configFiles");
            _configurationSections =
                new LazyWrapper<List<ConfigurationSection>>(FinishLoading);
        }

        /// <summary>
        /// Returns the instance so construction and start can be chained, for example new
        /// ParallelConfigurationSettingsProvider(a, b).StartLoading().
        /// </summary>
        public ParallelConfigurationSettingsProvider StartLoading()
        {
            EnsureLoading();
            return this;
        }

        public IEnumerable<ConfigurationSection> ConfigurationSections
        {
            get { return _configurationSections.Value; }
        }

        private List<ConfigurationSection> FinishLoading()
        {
            EnsureLoading();
            // A missing or unreadable file faults its task, and the failure surfaces here as an
            // AggregateException. Lazy caches that exception, so later reads rethrow it instead of
            // loading again.
            Task.WaitAll(_loadingTasks);

            var configurationSections = new List<ConfigurationSection>();

            foreach (var task in _loadingTasks)
            {
                configurationSections.AddRange(task.Result);
            }

            return configurationSections;
        }

        private void EnsureLoading()
        {
            if (!_loadingStarted)
            {
                var tasks = new List<Task<List<ConfigurationSection>>>(_configFiles.Length);
                var taskFactory = Task<List<ConfigurationSection>>.Factory;
                foreach (var file in _configFiles)
                {
                    // Local copy so each lambda captures its own file name.
                    var configFileName = file;
                    tasks.Add(taskFactory.StartNew(() => GetConfigurationSections(configFileName)));
                }

                _loadingTasks = tasks.ToArray();
                _loadingStarted = true;
            }
        }

        private static List<ConfigurationSection> GetConfigurationSections(string configFileName)
        {
            if (!File.Exists(configFileName))
            {
                throw new FileNotFoundException("Configuration file missing", configFileName);
            }

            // Mapping the file as the machine configuration lets its sections be read on their
            // own, without an application or user configuration merged on top.
            var configFileMap = new ConfigurationFileMap
            {
                MachineConfigFilename = configFileName
            };

            var configuration = ConfigurationManager.OpenMappedMachineConfiguration(configFileMap);

            return configuration.Sections.Cast<ConfigurationSection>().ToList();
        }

        public void Dispose()
        {
            if (_configurationSections.IsValueCreationStarted)
            {
                _configurationSections.TryDisposeValue();
            }
        }
    }
}
