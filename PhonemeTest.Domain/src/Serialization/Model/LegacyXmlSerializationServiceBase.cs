/*
 * Reads and writes objects of type T as XML wrapped in a SerializationEnvelope element that
 * carries fixed serialization and application versions. Every write path ends in Serialize(T,
 * XmlWriter) and every read path ends in Deserialize(XmlReader). The other overloads only open a
 * string, file, stream or embedded resource and choose the reader or writer settings. Two settings
 * pairs exist: the base ones close the underlying stream or text reader when the XmlReader or
 * XmlWriter is disposed, and the stream copies leave it open.
 */
#region

using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
  /// <summary>
  /// This is base implementation of the xml serailization service.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class LegacyXmlSerializationServiceBase<T>
    where T : class, IXmlSerializable, new()
  {
    /// <summary>
    /// This it the versions of that will be written in serialized file.
    /// </summary>
    private static readonly Version SerializationVersion = new Version( 1, 0 );

    /// <summary>
    /// The defaul value of the session test.
    /// </summary>
    private static readonly Version ApplicationVersion = new Version( 1, 0 );

    /// <summary>
    /// CloseInput makes the XmlReader close the file stream or StringReader it was created over, so
    /// the file and string paths need no separate dispose.
    /// </summary>
    private readonly XmlReaderSettings _xmlReaderSettings = new XmlReaderSettings
    {
      IgnoreWhitespace = true,
      IgnoreComments = true,
      IgnoreProcessingInstructions = true,
      CloseInput = true
    };

    private readonly XmlReaderSettings _xmlReaderStreamSettings;

    private readonly XmlWriterSettings _xmlWriterSettings = new XmlWriterSettings
    {
      Indent = true,
      CloseOutput = true
    };

    private readonly XmlWriterSettings _xmlWriterStreamSettings;

    public LegacyXmlSerializationServiceBase()
    {
      // These are cloned here rather than in field initializers, because an initializer cannot
      // read another instance field; only the close flag differs from the originals.
      _xmlReaderStreamSettings = _xmlReaderSettings.Clone();
      _xmlReaderStreamSettings.CloseInput = false;

      _xmlWriterStreamSettings = _xmlWriterSettings.Clone();
      _xmlWriterStreamSettings.CloseOutput = false;
    }

    #region Serialization

    protected internal string SerializeToString( T objectModel )
    {
      StringWriter stringWriter = new StringWriter( new StringBuilder( 1024, Int32.MaxValue ), CultureInfo.InvariantCulture );
      using ( XmlWriter xmlWriter = XmlWriter.Create(
        stringWriter, _xmlWriterSettings ) )
      {
        Serialize( objectModel, xmlWriter );
        // Flush before reading the text, because the XmlWriter buffers its output and would
        // otherwise hand back an incomplete string.
        xmlWriter.Flush();
        return stringWriter.ToString();
      }
    }

    protected void SerializeToFile( T objectModel, string filePath )
    {
      // FileMode.Create truncates an existing file, and FileShare.Read lets others read it
      // meanwhile. The XmlWriter owns this stream and closes it on dispose.
      using ( XmlWriter xmlWriter = XmlWriter.Create(
        new FileStream( filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read ),
        _xmlWriterSettings ) )
      {
        Serialize( objectModel, xmlWriter );
      }
    }

    protected void Serialize( T objectModel, XmlWriter writer )
    {
      SerializationEnvelope<T> serializationEnvelope = new SerializationEnvelope<T>(
        SerializationVersion, ApplicationVersion, objectModel );

      // The envelope's WriteXml starts by adding the xsi namespace declaration as an attribute. It
      // must therefore run directly after this start element and before any child content.
      writer.WriteStartElement( "SerializationEnvelope", PhonemeTestNamespaces.SerializationEnvelope );
      serializationEnvelope.WriteXml( writer );
      writer.WriteEndElement();
    }

    protected void Serialize( T objectModel, Stream stream )
    {
      // Uses the settings with CloseOutput off, so the caller's stream stays open after the
      // XmlWriter is disposed.
      using ( XmlWriter xmlWriter = XmlWriter.Create( stream, _xmlWriterStreamSettings ) )
      {
        Serialize( objectModel, xmlWriter );
      }
    }


    #endregion

    #region Deserialization


    protected internal T DeserializeFromString( String serializedDetectionTest )
    {
      StringReader stringReader = new StringReader( serializedDetectionTest );
      using ( XmlReader r = XmlReader.Create( stringReader, _xmlReaderSettings ) )
      {
        return Deserialize( r );
      }
    }

    protected T DeserializeFromFile( string filePath )
    {
      using ( XmlReader r = XmlReader.Create(
        new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read ),
        _xmlReaderSettings ) )
      {
        return Deserialize( r );
      }
    }

    public T DeserializeFromResource( Type type, string resourceName )
    {
      // The resource name is resolved relative to the namespace of the given type. If no such
      // resource exists, the stream is null and XmlReader.Create throws.
      Stream stream = type.Assembly.GetManifestResourceStream( type, resourceName );
      using ( XmlReader xmlReader = XmlReader.Create( stream, _xmlReaderSettings ) )
      {
        return Deserialize( xmlReader );
      }
    }

    public T Deserialize( XmlReader reader )
    {
      SerializationEnvelope<T> serializationEnvelope = new SerializationEnvelope<T>();
      serializationEnvelope.ReadXml( reader );
      return serializationEnvelope.Data;
    }

    public T Deserialize( Stream stream )
    {
      using ( XmlReader xmlReader = XmlReader.Create( stream, _xmlReaderSettings ) )
      {
        return Deserialize( xmlReader );
      }
    }

    #endregion
  }
}
