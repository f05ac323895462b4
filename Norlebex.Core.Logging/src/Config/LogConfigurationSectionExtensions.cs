/*
 * Transfers a loaded LogConfigurationSection into an ILogFacilitiesManagerConfiguration. The
 * global settings and the default assignment go first, then one assignment per log service, then a
 * creation callback per log writer. Last, each writer set is registered as an array of writer
 * assignments. Writers are registered as factories that take the log folder, so no writer object
 * is built here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Norlebex.Core.Logging.Config.LogServices;
using Norlebex.Core.Logging.Config.LogWriters;
using Norlebex.Core.Logging.Config.LogWriterSets;
using Norlebex.Core.Logging.Infrastructure;
using Norlebex.Core.Logging.LogWriters;
using Norlebex.Core.Logging.Management;

namespace Norlebex.Core.Logging.Config
{
	public static class LogConfigurationSectionExtensions
	{
		#region Methods

		public static void Configure(this LogConfigurationSection section, ILogFacilitiesManagerConfiguration logFacilitiesManagerConfiguration)
		{
			Guard.ArgumentNotNull(section, "section");
			Guard.ArgumentNotNull(logFacilitiesManagerConfiguration, "logFacilitiesManagerConfiguration");

			logFacilitiesManagerConfiguration.DefaultServiceSeverity = section.DefaultLogServiceSeverity;
			logFacilitiesManagerConfiguration.IsLoggingEnabled = section.LoggingEnabled;
			logFacilitiesManagerConfiguration.MinimalSeverity = section.MinimalGlobalSeverity;
			logFacilitiesManagerConfiguration.RegisterDefaultAssignment(section.DefaultLogWriterSet);

			foreach (LogServiceElement logServiceConfig in section.LogServices)
			{
				logFacilitiesManagerConfiguration.RegisterAssignment(logServiceConfig.Name,
					logServiceConfig.LogWriterSet,
					logServiceConfig.Severity);
			}

			Configure(section.LogWriters, logFacilitiesManagerConfiguration);
			Configure(section.LogWriterSets, logFacilitiesManagerConfiguration);
		}

		/// <summary>
		/// Assignment severities are copied as given; writer names are not checked here, since
		/// LogConfigurationSection validates them after loading.
		/// </summary>
		public static void Configure(this LogWriterSetElementCollection logWriterSetElements, ILogFacilitiesManagerConfiguration container)
		{
			foreach (LogWriterSetElement writerSetElement in logWriterSetElements)
			{
				// Each set becomes one registration under its Name, holding its assignments in
				// configuration order; a set with no assignments registers an empty array.
				var managerAssignmentList = new List<LogWriterAssignment>();

				foreach (LogWriterAssignmentElement assignment in writerSetElement.Assignments)
				{
					managerAssignmentList.Add(
						new LogWriterAssignment(assignment.LogWriter, assignment.Severity));
				}

				container.RegisterLogWriterAssignments(writerSetElement.Name, managerAssignmentList.ToArray());
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
		public static void Configure(this LogWriterElementCollection logWriterElements, ILogFacilitiesManagerConfiguration container)
		{
			foreach (LogWriterElement element in logWriterElements)
			{
				string name = element.Name;

				// Element subtypes are matched one by one; any other type, including a plain
				// LogWriterElement, throws ArgumentException.
				if (element is TraceLogWriterElement)
				{
					TraceLogWriterElement traceElement = (TraceLogWriterElement)element;
					// Settings are read into locals before the lambda, so the callback captures
					// plain values rather than the configuration element.
					bool? autoFlush = traceElement.AutoFlush;

					container.RegisterLogWriter(name,
						logfolder =>
							new TraceLogWriter(autoFlush));
				}
				else if (element is FileLogWriterElement)
				{
					FileLogWriterElement fileElement = (FileLogWriterElement)element;

					// This is to be copied!
					string fileName = fileElement.FileName;
					long maxSize = fileElement.MaxFileLength;
					int maxBackupCount = fileElement.MaxBackupFileCount;

					// The path is built only when the callback runs, by combining the folder it
					// receives with the configured name; for example, "logs" and "app.log" give
					// "logs\app.log" on Windows.
					container.RegisterLogWriter(name,
						logFolder =>
							new FileLogWriter(Path.Combine(logFolder, fileName), maxSize, maxBackupCount));
				}
				else if (element is ConsoleLogWriterElement)
				{
					// Console and event log writers ignore the folder argument.
					container.RegisterLogWriter(name, l => new ConsoleLogWriter());
				}
				else if (element is EventLogWriterElement)
				{
					EventLogWriterElement eventLogWriterElement = (EventLogWriterElement)element;
					string eventSource = eventLogWriterElement.SourceName;

					container.RegisterLogWriter(name,
						l => new EventLogWriter(eventSource));
				}
				else
					throw new ArgumentException(Format.Invariant("Log writer type {0} not supported", element.GetType()));
			}
		}

		#endregion
	}
}
