/*
 * Holds the XML namespace URIs and prefix aliases used by the serializers: the standard schema and
 * schema-instance ones, and the envelope, session and session template configuration ones. These
 * values are written into serialized XML, so they form part of the file format.
 */
#region

#endregion

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
  public class PhonemeTestNamespaces
  {
    #region Namespaces

    public const string XmlSchema = "http://www.w3.org/2001/XMLSchema";
    public const string XmlSchemaAlias = "xs";

    public const string XmlSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";
    public const string XmlSchemaInstanceAlias = "xsi";

    public const string SerializationEnvelope =
      "http://phonemeTest.norlebex.example/2011/01/SerializationEnvelope";

    public const string Session = "http://phonemeTest.norlebex.example/2011/01/Session";

    public const string SessionTemplateConfiguration =
      "http://phonemeTest.norlebex.example/2011/01/SessionTemplateConfiguration";

    #endregion
  }
}
