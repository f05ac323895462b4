/*
 * Adapts LegacyXmlSerializationServiceBase to session template configuration sets and adds a way
 * to load the built-in default set. Each public method checks its arguments for null and forwards
 * to a base path. Writes cast the interface to the concrete SessionTemplateConfigurationSet, which
 * throws InvalidCastException for any other implementation.
 */
#region

using System.Xml;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration;
using System.IO;

#endregion

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
  /// <summary>
  /// This is the new implementation of the serialization service.
  /// </summary>
  public class
    SessionTemplateConfigurationLegacyXmlSerializationService :
      LegacyXmlSerializationServiceBase<SessionTemplateConfigurationSet>,
    ISessionTemplateConfigurationSerializationService,
    ILegacySessionTemplateConfigurationSerializationService
  {
    #region ILegacySessionTemplateConfigurationSerializationService Members

    /// <summary>
    /// Serializes the specified configuration to xml document.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <param name="filePath">The file path.</param>
    public void Serialize( ISessionTemplateConfigurationSet configuration, string filePath )
    {
      Guard.ArgumentNotNull( configuration, "configuration" );
      Guard.ArgumentNotNull( filePath, "filePath" );

      // Creates or overwrites the file, and the writer closes it when done.
      SerializeToFile( (SessionTemplateConfigurationSet)configuration, filePath );
    }

    /// <summary>
    /// Deserializes the template configuration from the specified xml document.
    /// </summary>
    /// <param name="filePath">File path </param>
    /// <returns><see cref="ISessionTemplateConfigurationSet"/> instance</returns>
    public ISessionTemplateConfigurationSet Deserialize( string filePath )
    {
      Guard.ArgumentNotNull( filePath, "filePath" );
      return DeserializeFromFile( filePath );
    }

    public ISessionTemplateConfigurationSet DeserializeDefaultConfiguration()
    {
      // Loads the embedded resource DefaultConfiguration.xml from the namespace and assembly of
      // SessionTemplateConfigurationSet. The resource must follow the same envelope layout as
      // files: the two versions, DataType, then Data.
      return DeserializeFromResource( typeof( SessionTemplateConfigurationSet ),
                                      "DefaultConfiguration.xml" );
    }

    public void Serialize( ISessionTemplateConfigurationSet configuration, Stream stream )
    {
      Guard.ArgumentNotNull( configuration, "configuration" );
      Guard.ArgumentNotNull( stream, "stream" );

      // The caller keeps ownership of the stream, which stays open after writing.
      base.Serialize( (SessionTemplateConfigurationSet)configuration, stream );
    }

    public ISessionTemplateConfigurationSet Deserialize( Stream stream )
    {
      Guard.ArgumentNotNull( stream, "stream" );

      return base.Deserialize( stream );
    }



    #endregion



    #region ILegacySessionTemplateConfigurationSerializationService Members

    public void Serialize( ISessionTemplateConfigurationSet configuration, XmlWriter xmlWriter )
    {
      Guard.ArgumentNotNull( configuration, "configuration" );
      Guard.ArgumentNotNull( xmlWriter, "xmlWriter" );

      // Writes the envelope element into the caller's writer without flushing or closing it.
      base.Serialize( (SessionTemplateConfigurationSet)configuration, xmlWriter );
    }

    public ISessionTemplateConfigurationSet Deserialize( XmlReader xmlReader )
    {
      Guard.ArgumentNotNull( xmlReader, "xmlReader" );

      // The reader may sit on the envelope start tag or already inside it, because the envelope's
      // ReadXml treats that start tag as optional.
      return base.Deserialize( xmlReader );
    }
    #endregion
  }
}
