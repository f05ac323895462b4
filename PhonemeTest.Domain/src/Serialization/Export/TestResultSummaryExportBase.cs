/*
 * Shared base for exporters that write one summary row per session through an IExportWriter.
 * Derived classes call WriteCommonHeader for the six leading column titles and WriteCommonRowCells
 * for the six matching values. Both methods must keep the same order and count of cells.
 */
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
  public abstract class TestResultSummaryExportBase
  {
    private readonly IEnumerable<IPatient> _patients;
    private readonly IExportWriter _writer;

    protected TestResultSummaryExportBase( IEnumerable<IPatient> patients, IExportWriter writer)
    {
      Guard.ArgumentNotNull( patients, "patients" );
      Guard.ArgumentNotNull( writer, "writer" );

      _patients = patients;
      _writer = writer;
    }

    #region Fields
    protected IEnumerable<IPatient> Patients
    {
      get { return _patients; }
    }

    protected IExportWriter Writer
    {
      get { return _writer; }
    }
    #endregion

    /// <summary>
    /// Writes the header cells without ending the row, so a derived class can append its own
    /// columns before calling NewRow.
    /// </summary>
    protected void WriteCommonHeader()
    {
      _writer.WriteCell( "Patient" );
      _writer.WriteCell( "Session Id" );
      _writer.WriteCell( "Session Date" );
      _writer.WriteCell( "IsAided" );
      _writer.WriteCell( "HearingAid" );
      _writer.WriteCell( "Description" );
    }

    protected void WriteCommonRowCells( ISessionEnvelope sessionEntry )
    {
      // The patient name is written as "LastName, FirstName" using invariant formatting.
      _writer.WriteCell( Format.Invariant( "{0}, {1}",
        sessionEntry.Patient.PersonalData.LastName, sessionEntry.Patient.PersonalData.FirstName ) );
      _writer.WriteCell( sessionEntry.Id );
      _writer.WriteCell( sessionEntry.CreationDate );

      _writer.WriteCell( sessionEntry.Session.TestConditions.IsAided );
      _writer.WriteCell( sessionEntry.Session.TestConditions.HearingAid );
      _writer.WriteCell( sessionEntry.Session.TestConditions.Settings );

    }


  }
}
