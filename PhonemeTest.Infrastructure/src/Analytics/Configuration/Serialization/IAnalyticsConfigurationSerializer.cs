/*
 * Turns configuration XML, read through an XmlReader, into the analytics configuration XML model.
 */
using System.Xml;
using Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization.Model;

namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization
{
    public interface IAnalyticsConfigurationSerializer
    {
        AnalyticsConfigurationXmlModel Deserialize(XmlReader configurationFile);
    }
}
