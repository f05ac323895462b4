/*
 * Registration for a writer set. On first request it builds one MultiLogWriter holding one writer
 * per assignment, each obtained from the provider. Every later request returns that same instance.
 */
using System;
using Norlebex.Core.Logging.LogWriters;

namespace Norlebex.Core.Logging.Management.Internal
{
	public sealed class LogWriterAssignmentsRegistration : LogWriterRegistrationBase
	{
		private readonly LogWriterAssignment[] _assignments;
		private readonly ILogWriterProvider _logWriterProvider;
		private readonly Lazy<MultiLogWriter> _logWriter;

		public LogWriterAssignmentsRegistration(
			LogWriterAssignment[] assignments,
			ILogWriterProvider logWriterProvider)
		{
			_assignments = assignments;
			_logWriterProvider = logWriterProvider;
			// Lazy defers the provider calls until the first GetOrCreateLogWriter.
			_logWriter = new Lazy<MultiLogWriter>(CreateMultiLogWriter);
		}

		/// <summary>
		/// Does nothing; the writers it combines come from the provider and are not disposed
		/// through this registration.
		/// </summary>
		public override void DisposeLogWriter()
		{
		}

		public override ILogWriter GetOrCreateLogWriter()
		{
			return _logWriter.Value;
		}

		private MultiLogWriter CreateMultiLogWriter()
		{
			MultiLogWriter multiWriter = new MultiLogWriter();
			foreach (var assignment in _assignments)
			{
				multiWriter.Add(_logWriterProvider.GetOrCreateLogWriterForAssignment(assignment));
			}
			return multiWriter;
		}

		public interface ILogWriterProvider
		{
			ILogWriter GetOrCreateLogWriterForAssignment(LogWriterAssignment assignment);
		}
	}
}
