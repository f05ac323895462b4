using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
    /// <summary>
    /// Base class for exports of a test results session.
    /// </summary>
    public class TestResultExportBase
    {
        /// <summary>
        /// Both are fixed at construction, so one export instance always writes one session to one
        /// writer.
        /// </summary>
        private readonly ISessionEnvelope _session;
        private readonly IExportWriter _writer;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestResultExportBase" /> class.
        /// </summary>
        /// <param name="session">The session (guaranteed to be not null).</param>
        /// <param name="writer">The writer (guaranteed to be not null).</param>
        protected TestResultExportBase(ISessionEnvelope session, IExportWriter writer)
        {
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNull(writer, "writer");

            _session = session;
            _writer = writer;
        }

        /// <summary>
        /// Gets the session.
        /// </summary>
        protected ISessionEnvelope Session
        {
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Gets the writer.
        /// </summary>
        protected IExportWriter Writer
        {
            get
            {
                return _writer;
            }
        }

        /// <summary>
        /// Writes the header cells and terminate the header.
        /// Each cell consists of the label for a result. 
        /// </summary>
        /// <param name="headerCells">The header cells.</param>
        protected void WriteHeaderCells(params string[] headerCells)
        {
            foreach (var caption in headerCells)
            {
                this.Writer.WriteCell(caption);
            }

            // The row ends only after all captions, so the header is one row of cells in array
            // order.
            this.Writer.NewRow();
        }

    }
}
