/*
 * Abstract root for entities that serialize through IXmlSerializable; each subclass must implement
 * ReadXml and WriteXml itself.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain
{
    public abstract class EntityBase : IXmlSerializable
    {
        #region IXmlSerializable overrides

        public abstract void ReadXml(XmlReader reader);

        public abstract void WriteXml(XmlWriter writer);

        /// <summary>
        /// Virtual, so a subclass can supply a schema; by default none is given.
        /// </summary>
        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        #endregion
    }
}
