using System.IO;
using System.Text;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{

  /// <summary>
  /// Writes one export file: a summary block, then detection, distinction and recognition blocks,
  /// each followed by an empty row.
  /// </summary>
  public class SessionResultExportService :
    ISessionResultExportService
  {
    #region ISessionResultExportService Members

    /// <summary>
    /// Exports the session detail.
    /// </summary>
    /// <param name="sessionEnvelope">The session entry.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="isInternalInstallation">if set to <c>true</c> [is internal installation].</param>
    public void Export( ISessionEnvelope sessionEnvelope, string filePath, bool isInternalInstallation )
    {

      //Ensure to have the target directory
      string directory = Path.GetDirectoryName( filePath );
      // GetDirectoryName returns null for a root path; an empty string for a bare file name fails
      // Directory.Exists and is passed to CreateDirectory.
      if ( directory != null && !Directory.Exists( directory ) )
      {
        Directory.CreateDirectory( directory );
      }


      // Overwrites any existing file (append false), writing UTF-8; the using disposes the writer
      // and closes the file even when an export step throws.
      using ( IExportWriter writer =
        new ExportWriter( new StreamWriter( filePath, false, Encoding.UTF8 ) ) )
      {
        Export( sessionEnvelope, writer, isInternalInstallation );
      }
    }

    /// <summary>
    /// Exports the session detail.
    /// </summary>
    /// <param name="sessionEnvelope">The session entry.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="isInternalInstallation">if set to <c>true</c> [is internal installation].</param>
    public void Export( ISessionEnvelope sessionEnvelope, IExportWriter writer, bool isInternalInstallation )
    {
      // The session summary is compulsority and does not need any business logic checks.
      SessionSummaryExport sessionSummaryExport = new SessionSummaryExport( sessionEnvelope, writer );
      sessionSummaryExport.Export();

      writer.NewRow();

      // The test resutl summary of each category needs additional installation type check. Hence its content is sometimes empty.

      // Detection Session
      DetectionDetailExport detectionDetailExport = new DetectionDetailExport( sessionEnvelope, writer, isInternalInstallation );
      detectionDetailExport.Export();

      writer.NewRow();

      // Distinction Session
      DistinctionDetailExport distinctionDetailExport = new DistinctionDetailExport( sessionEnvelope, writer, isInternalInstallation );
      distinctionDetailExport.Export();

      writer.NewRow();

      RecognitionDetailExport recognitionDetailExport = new RecognitionDetailExport( sessionEnvelope, writer, isInternalInstallation );
      recognitionDetailExport.Export();

      writer.NewRow();
    }



    #endregion

  }
}
