using System;
using System.Collections.Generic;
using Norlebex.Core.Logging.Infrastructure;
using Norlebex.Core.Logging.LogWriters;
using Norlebex.Core.Logging.Management.Internal;

namespace Norlebex.Core.Logging.Management
{
	/// <summary>
	/// Holds writers and writer sets under one set of names; each is built on first use and the
	/// built writers are disposed with the container.
	/// </summary>
	public sealed class LogWriterContainer : LogWriterAssignmentsRegistration.ILogWriterProvider, IDisposable
	{
		private readonly Dictionary<string, LogWriterRegistrationBase> _registrations = new Dictionary<string, LogWriterRegistrationBase>();
		private readonly ILogFolderProvider _logFolderProvider;
		private readonly ILogFacilitiesManagerConfiguration _configuration;

		public LogWriterContainer(ILogFolderProvider logFolderProvider, ILogFacilitiesManagerConfiguration configuration)
		{
			_logFolderProvider = logFolderProvider;
			_configuration = configuration;
		}

		public void RegisterLogWriter<T>(string name, Func<string, T> creationCallback)
			where T : class, ILogWriter
		{
			_registrations.Add(name, new LogWriterRegistration(_logFolderProvider, creationCallback));
		}

		public void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments)
		{
			_registrations.Add(name, new LogWriterAssignmentsRegistration(assignments, this));
		}

		public ILogWriter GetOrCreateLogWriter(string name)
		{
			return _registrations[name].GetOrCreateLogWriter();
		}

		/// <summary>
		/// The global minimal severity lets its entries through every writer of a set as well.
		/// </summary>
		public ILogWriter GetOrCreateLogWriterForAssignment(LogWriterAssignment assignment)
		{
			LogSeverity minimalSeverity = _configuration.MinimalSeverity;
			return new SeverityBasedLogWriterWrapper(GetOrCreateLogWriter(assignment.LogWriterName),
				assignment.Severity < minimalSeverity ? assignment.Severity : minimalSeverity);
		}

		public void Dispose()
		{
			foreach (var registration in _registrations.Values)
				registration.DisposeLogWriter();
		}
	}
}
