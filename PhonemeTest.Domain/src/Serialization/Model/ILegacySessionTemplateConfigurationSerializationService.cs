/*
 * Writes and reads session template configuration sets in a legacy XML form through XmlWriter and
 * XmlReader.
 */
using System.Xml;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface ILegacySessionTemplateConfigurationSerializationService
    {
        void Serialize(ISessionTemplateConfigurationSet configuration, XmlWriter xmlWriter);
        ISessionTemplateConfigurationSet Deserialize(XmlReader xmlReader);
    }
}
