/*
 * Exports a session envelope's results either to a file path or through a caller-supplied
 * IExportWriter.
 */
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
    public interface ISessionResultExportService
    {
        void Export(ISessionEnvelope sessionEnvelope, string filePath, bool isInternalInstallation);
        void Export(ISessionEnvelope sessionEnvelope, IExportWriter writer, bool isInternalInstallation);
    }
}
