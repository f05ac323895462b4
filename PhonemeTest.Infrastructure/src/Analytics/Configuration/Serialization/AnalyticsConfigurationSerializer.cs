/*
 * Deserializes the analytics configuration XML into the generated model classes, rejecting input
 * whose root element the model does not match.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization.Model;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization
{
    public class AnalyticsConfigurationSerializer : IAnalyticsConfigurationSerializer
    {
        private const int SchemaVersion = 100;
        /// <summary>
        /// Static, so the costly XmlSerializer for the model type is built once and reused by every
        /// Deserialize call.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializerFactory().CreateSerializer(typeof(AnalyticsConfigurationXmlModel));

        public AnalyticsConfigurationXmlModel Deserialize(XmlReader configurationFile)
        {
            if (!Serializer.CanDeserialize(configurationFile))
                throw new InvalidOperationException("Invalid Analytics configuration file. Failed to deserialize.");

            return Serializer.Deserialize(configurationFile) as AnalyticsConfigurationXmlModel;
        }
    }
}
