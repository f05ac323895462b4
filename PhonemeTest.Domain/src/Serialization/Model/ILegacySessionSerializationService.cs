/*
 * Writes and reads sessions in a legacy XML form through XmlWriter and XmlReader.
 */
using System.Xml;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface ILegacySessionSerializationService
    {
        void Serialize(ISession session, XmlWriter xmlWriter);
        ISession Deserialize(XmlReader xmlReader);
    }
}
