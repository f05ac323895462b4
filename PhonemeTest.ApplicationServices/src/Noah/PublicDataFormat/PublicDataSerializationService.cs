/*
 * Writes a session to a stream as the PhonemeTest XML document. Serialize fills in the root's
 * attributes and asks one builder per test section for its part. It then serializes the whole
 * object with XmlSerializer in one pass.
 */
using System.IO;
using System.Xml.Serialization;

using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    public class PublicDataSerializationService : IPublicDataSerializationService
    {
        private const int SchemaVersion = 200;

        private readonly ILogService _logService;

        public PublicDataSerializationService([LogServiceName] ILogService logService)
        {
            _logService = logService;
        }

        public void Serialize(ISession session, Stream stream, bool isFinalSave)
        {
            var phonemeTest = new PhonemeTest();
            phonemeTest.schemaVersion = SchemaVersion;
            phonemeTest.uniqueId = session.UniqueId;
            // isFinalSave only selects the saveState attribute; the content is built the same way
            // in both cases.
            phonemeTest.saveState = isFinalSave ? SaveState.Final : SaveState.InProgress;
            phonemeTest.DetectionTest = new DetectionXmlBuilder(session).Build();
            phonemeTest.RecognitionTest = new RecognitionXmlBuilder(session).Build();
            // A section whose builder returns null stays null and is left out of the XML.
            phonemeTest.DistinctionTest = new DistinctionXmlBuilder(session).Build();
            phonemeTest.Configuration = new ConfigurationXmlBuilder(session).Build();

            var serializer = new XmlSerializer(typeof(PhonemeTest));

            serializer.Serialize(stream, phonemeTest);
        }
    }
}
