/*
 * Writes a session's summary through an export writer: a section title, the app version on its own
 * row, then patient, session, date, aided state, hearing aid, comments and configuration as
 * property cells. The base class holds the session envelope and writer and rejects null for
 * either.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
    /// <summary>
    /// Exports the summary of a session.
    /// </summary>
    public class SessionSummaryExport : TestResultExportBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SessionSummaryExport" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="writer">The writer.</param>
        public SessionSummaryExport(ISessionEnvelope session, IExportWriter writer)
            : base(session, writer)
        {
            // The base constructor runs first and rejects a null envelope, so this reads the inner
            // session only after that check; Export needs it for every property below the IDs.
            Guard.ArgumentNotNull(session.Session, "session.Session");
        }

        /// <summary>
        /// Export a PhonemeTest session.
        /// </summary>
        public void Export()
        {
            Writer.WriteSection("Phoneme Test".ToUpperInvariant());

            Writer.WritePropertyCell("AppVersion", this.Session.Session.AppNameAndVersion);
            // Ends the version row so the session properties start a new row.
            Writer.NewRow();

            Writer.WritePropertyCell("Patient ID", Format.ToInvariantString(this.Session.Patient.Id));
            Writer.WritePropertyCell("Session ID", Format.ToInvariantString(this.Session.Id));
            // Invariant format gives the date as year, month, day without separators, then 24-hour
            // time plus an AM/PM designator.
            Writer.WritePropertyCell("Session Date", Format.ToInvariantString(this.Session.CreationDate, "yyyyMMdd HH:mm tt"));
            Writer.WritePropertyCell("Is Aided", Format.ToInvariantString(this.Session.Session.TestConditions.IsAided));
            Writer.WritePropertyCell("Hearing Aid", this.Session.Session.TestConditions.HearingAid);
            // The Comments cell takes its value from the test conditions' Settings.
            Writer.WritePropertyCell("Comments", this.Session.Session.TestConditions.Settings);
            Writer.WritePropertyCell("Configuration", this.Session.Session.Configuration.Name);
        }
    }
}
