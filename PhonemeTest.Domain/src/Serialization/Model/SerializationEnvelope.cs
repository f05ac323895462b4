/*
 * Wraps a payload of type TData with a serialization version, an application version and a data
 * type string. These are read and written as child elements in that fixed order, followed by a
 * Data element whose inner element is written under TData's XmlRoot name and namespace. Both
 * constructors look up that XmlRoot attribute, so a TData without exactly one XmlRoot fails on
 * construction. LegacyXmlSerializationServiceBase uses the public constructor to write and the
 * internal one to read.
 */
#region

using System;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration;

#endregion

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
  [ XmlRoot( "SerializationEnvelope", Namespace = PhonemeTestNamespaces.SerializationEnvelope ) ]
  public class SerializationEnvelope<TData> :
    EntityBase
    where TData : class, IXmlSerializable, new()
  {
    private Version _serializationVersion;
    private Version _applicationVersion;
    private String _dataType;
    private TData _data;

    private String _dataElementName;
    private String _dataNamespace;

    /// <summary>
    /// Chains to the parameterless constructor first, so DataType here is TData's root element
    /// name. Data is not checked, but it must be non-null before WriteXml, which calls its WriteXml
    /// directly.
    /// </summary>
    public SerializationEnvelope( Version serializationVersion, Version applicationVersion, TData data )
      : this()
    {
      Guard.ArgumentNotNull( serializationVersion, "serializationVersion" );
      Guard.ArgumentNotNull( applicationVersion, "applicationVersion" );

      _serializationVersion = serializationVersion;
      _applicationVersion = applicationVersion;

      _data = data;
    }

    public Version SerializationVersion
    {
      get { return _serializationVersion; }
    }

    public Version ApplicationVersion
    {
      get { return _applicationVersion; }
    }

    public String DataType
    {
      get { return _dataType; }
    }

    public TData Data
    {
      get { return _data; }
      set { _data = value; }
    }

    internal SerializationEnvelope()
    {
      // Use XmlRootAttribute to get element name and namespace of the inner data element
      Object[] attrList = typeof( TData ).GetCustomAttributes( typeof( XmlRootAttribute ), false );
      // With inherit set to false, only an XmlRoot declared on TData itself is found, not one on a
      // base class.
      if ( attrList == null || attrList.Length != 1 )
      {
        throw new InvalidOperationException(
          Format.Invariant( "XmlRoot attribute needs to be specified on type {0}.", typeof( TData ).FullName ) );
      }

      XmlRootAttribute rootAttr = (XmlRootAttribute)attrList[0];
      _dataElementName = rootAttr.ElementName;
      _dataNamespace = rootAttr.Namespace;

      // On read, ReadXml replaces this default with the DataType stored in the document.
      _dataType = _dataElementName;
    }

    #region IXmlSerializable Members

    /// <summary>
    /// Reads the envelope including its versions, data type and the inner data element.
    /// </summary>
    /// <param name="r">The xml reader.</param>
    public override void ReadXml( XmlReader r )
    {
      Boolean readElem = false;
      // The outer element is optional. When the reader is already past its start tag, reading
      // begins at the version properties, and the closing tag is left to the caller.
      if ( r.IsStartElement( "SerializationEnvelope" ) )
      {
        readElem = true;
        r.ReadStartElement( "SerializationEnvelope" );
      }

      // The read order must match the write order in WriteXml.
      r.ReadPrimitiveValueProperty( "SerializationVersion", ref _serializationVersion );
      r.ReadPrimitiveValueProperty( "ApplicationVersion", ref _applicationVersion );
      r.ReadStringProperty( "DataType", ref _dataType );

      r.ReadStartElement( "Data" );

      r.ReadObjectProperty( _dataElementName, ref _data, type => new TData() );

      r.ReadEndElement();

      if ( readElem )
      {
        r.ReadEndElement();
      }
    }

    /// <summary>
    /// Writes the envelope content including its versions, data type and the inner data element.
    /// </summary>
    /// <param name="w">The xml writer.</param>
    public override void WriteXml( XmlWriter w )
    {
      w.WriteAttributeString( "xmlns", "xsi", null,
                              PhonemeTestNamespaces.XmlSchemaInstance );

      w.WritePrimitiveValueProperty( "SerializationVersion", _serializationVersion );
      w.WritePrimitiveValueProperty( "ApplicationVersion", _applicationVersion );
      w.WriteStringProperty( "DataType", _dataType );

      w.WriteStartElement( "Data" );

      // The inner element carries TData's XmlRoot name and namespace, and the payload writes only
      // its content inside it.
      w.WriteStartElement( _dataElementName, _dataNamespace );
      _data.WriteXml( w ); // Let the Content of value write itself
      w.WriteEndElement(); // Element

      w.WriteEndElement(); // Data
    }

    #endregion
  }
}
