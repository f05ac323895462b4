/*
 * LogServiceManager and LogWriterContainer read these members when they resolve writers and
 * severities.
 */
using System;
using Norlebex.Core.Logging.LogWriters;
using Norlebex.Core.Logging.Management;

namespace Norlebex.Core.Logging.Infrastructure
{
	/// <summary>
	/// What a log configuration sets: global switches, service assignments, writers and writer sets.
	/// </summary>
	public interface ILogFacilitiesManagerConfiguration
	{
		bool IsLoggingEnabled { get; set; }

		/// <summary>
		/// Applies to a category when no assignment matches it, or when the matching assignment
		/// gives no severity.
		/// </summary>
		LogSeverity DefaultServiceSeverity { get; set; }

		/// <summary>
		/// Caps service and writer-set severities: the lower value applies, so entries at this
		/// level always pass, and the default Off changes nothing.
		/// </summary>
		LogSeverity MinimalSeverity { get; set; }

		void RegisterDefaultAssignment(string defaultLogWriterName);

		void RegisterAssignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity);

		void RegisterLogWriter<T>(string name, Func<string, T> creationCallback)
			where T : class, ILogWriter;

		/// <summary>
		/// Writers and writer sets share one name table in LogWriterContainer, so a repeated name
		/// makes Dictionary.Add throw.
		/// </summary>
		void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments);
	}
}
