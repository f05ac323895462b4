/*
 * Loads the analytics configuration once, at construction, from Analytics.xml in the
 * infrastructure config directory, and exposes the global switch and the Google tracker
 * configurations read from it. The serializer turns the file into the XML model, and the extension
 * methods map that model to GlobalConfiguration and GoogleTrackerConfiguration. When the file does
 * not exist, the defaults stay in place: an empty tracker list and a GlobalConfiguration whose
 * IsAnalyticsEnabled is false.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Norlebex.Core;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Extensions;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration
{
    public class AnalyticsConfigurationProvider : IAnalyticsConfigurationProvider
    {
        private const string ConfigurationFileName = "Analytics.xml";

        /// <summary>
        /// Not readonly because LoadConfigurations may replace this default with the instance read
        /// from the file.
        /// </summary>
        private GlobalConfiguration _globalConfiguration = new GlobalConfiguration();
        private readonly List<GoogleTrackerConfiguration> _googleTrackerConfigurations = new List<GoogleTrackerConfiguration>();
        private readonly IInfrastructureEnvironment _infrastructureEnvironment;
        private readonly IAnalyticsConfigurationSerializer _analyticsConfigurationSerializer;

        public AnalyticsConfigurationProvider(IInfrastructureEnvironment infrastructureEnvironment,
            IAnalyticsConfigurationSerializer analyticsConfigurationSerializer)
        {
            _infrastructureEnvironment = Guard.ArgumentNotNull(infrastructureEnvironment, "infrastructureEnvironment");
            _analyticsConfigurationSerializer = Guard.ArgumentNotNull(analyticsConfigurationSerializer, "analyticsConfigurationSerializer");

            LoadConfigurations();
        }

        public GlobalConfiguration GlobalConfiguration
        {
            get { return _globalConfiguration; }
        }

        public IEnumerable<GoogleTrackerConfiguration> GoogleTrackerConfigurations
        {
            get { return _googleTrackerConfigurations; }
        }

        private void LoadConfigurations()
        {
            var configurationFilePath = GetConfigurationFilePath();

            // A missing file is not an error; the defaults set at field initialization remain.
            if (!File.Exists(configurationFilePath))
                return;

            // The using block disposes the XmlReader, and with it the open file, even when
            // deserialization or mapping throws.
            using (var reader = OpenConfigurationFile(configurationFilePath))
            {
                // Throws InvalidOperationException when the file's root element is not the
                // configuration root the model declares.
                var configurationModel = _analyticsConfigurationSerializer.Deserialize(reader);
                // A missing GoogleTrackerConfigurations element leaves the tracker list empty; an
                // entry with an unknown Type or SessionLifetime throws here and stops the load.
                if (configurationModel.GoogleTrackerConfigurations != null)
                    _googleTrackerConfigurations.AddRange(
                        configurationModel.GoogleTrackerConfigurations.Select(tc => tc.ToGoogleTrackerConfiguration()));

                // A missing GlobalConfiguration element maps to null, which keeps the default
                // instance.
                _globalConfiguration = configurationModel.GlobalConfiguration.ToGlobalConfiguration() ?? _globalConfiguration;
            }
        }

        private XmlReader OpenConfigurationFile(string configurationFilePath)
        {
            return XmlReader.Create(configurationFilePath);
        }

        private string GetConfigurationFilePath()
        {
            var configDirectory = _infrastructureEnvironment.ConfigDirectory;

            // For example, a ConfigDirectory of Config gives Config\Analytics.xml on Windows.
            return Path.Combine(configDirectory, ConfigurationFileName);
        }
    }
}
