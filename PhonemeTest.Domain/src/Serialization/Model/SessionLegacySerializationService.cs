/*
 * Adapts LegacyXmlSerializationServiceBase to the session interfaces. Each overload checks its
 * arguments for null and then forwards to the matching base read or write path. Writes cast the
 * ISession to the concrete Session.Session, so passing another ISession implementation throws
 * InvalidCastException. Reads return the deserialized Session.Session as ISession.
 */
#region

using System.Xml;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;
using System.IO;

#endregion

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
  /// <summary>
  /// This class impelments a service used to deserialize and serialize <see cref="ISession">PhonemeTest (test) sessions</see>.
  /// </summary>
  public class SessionLegacySerializationService :
    LegacyXmlSerializationServiceBase<Session.Session>,
    ISessionSerializationService, ILegacySessionSerializationService
  {
    #region ILegacySessionSerializationService Members

    public void Serialize( ISession session, XmlWriter xmlWriter )
    {
      Guard.ArgumentNotNull( session, "session" );
      Guard.ArgumentNotNull( xmlWriter, "xmlWriter" );

      base.Serialize( (Session.Session)session, xmlWriter );
    }

    public ISession Deserialize( XmlReader xmlReader )
    {
      Guard.ArgumentNotNull( xmlReader, "xmlReader" );
      return base.Deserialize( xmlReader );
    }

    public void Serialize( ISession session, string filePath )
    {
      Guard.ArgumentNotNull( session, "session" );
      Guard.ArgumentNotNull( filePath, "filePath" );

      SerializeToFile( (Session.Session)session, filePath );
    }

    public ISession Deserialize( string filePath )
    {
      Guard.ArgumentNotNull( filePath, "filePath" );

      return (ISession)DeserializeFromFile( filePath );
    }

    public void Serialize( ISession session, Stream stream )
    {
      Guard.ArgumentNotNull( session, "session" );
      Guard.ArgumentNotNull( stream, "stream" );

      // The stream stays open after writing, because the base stream path turns CloseOutput off.
      base.Serialize( (Session.Session)session, stream );
    }

    public ISession Deserialize( Stream stream )
    {
      Guard.ArgumentNotNull( stream, "stream" );

      // Unlike the write path, the base read path closes the stream when its XmlReader is
      // disposed.
      return base.Deserialize( stream );
    }

    #endregion
  }
}
