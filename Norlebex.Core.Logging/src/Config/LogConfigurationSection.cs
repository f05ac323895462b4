/*
 * Holds the logging configuration section: global switches and severities, plus three named
 * collections of log services, log writers and log writer sets. Services point to writer sets by
 * name, and writer sets point to writers through their assignments. Once the base class has read
 * the section, PostDeserialize checks these cross references and throws on the first broken one. A
 * section that loads therefore has consistent names, and DefaultLogWriterSet names a defined set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using Norlebex.Core.Logging.Config.LogServices;
using Norlebex.Core.Logging.Config.LogWriters;
using Norlebex.Core.Logging.Config.LogWriterSets;

namespace Norlebex.Core.Logging.Config
{
	public class LogConfigurationSection : ConfigurationSection
	{
		#region Properties

		[ConfigurationProperty("LoggingEnabled", IsRequired = false, DefaultValue = true)]
		public bool LoggingEnabled
		{
			get { return (bool)this["LoggingEnabled"]; }
			set { this["LoggingEnabled"] = value; }
		}

		[ConfigurationProperty("DefaultLogWriterSet", IsRequired = true)]
		public string DefaultLogWriterSet
		{
			get { return (string)this["DefaultLogWriterSet"]; }
			set { this["DefaultLogWriterSet"] = value; }
		}

		[ConfigurationProperty("DefaultLogServiceSeverity", IsRequired = false, DefaultValue = LogSeverity.Info)]
		public LogSeverity DefaultLogServiceSeverity
		{
			get { return (LogSeverity)this["DefaultLogServiceSeverity"]; }
			set { this["DefaultLogServiceSeverity"] = value; }
		}

		[ConfigurationProperty("MinimalGlobalSeverity", IsRequired = false, DefaultValue = LogSeverity.Off)]
		public LogSeverity MinimalGlobalSeverity
		{
			get { return (LogSeverity)this["MinimalGlobalSeverity"]; }
			set { this["MinimalGlobalSeverity"] = value; }
		}

		[ConfigurationProperty("LogServices")]
		[ConfigurationCollection(typeof(LogServiceElementCollection), AddItemName = "LogService")]
		public LogServiceElementCollection LogServices
		{
			get { return (LogServiceElementCollection)this["LogServices"]; }
		}

		[ConfigurationProperty("LogWriters")]
		[ConfigurationCollection(typeof(LogWriterElementCollection), AddItemName = "LogWriter")]
		public LogWriterElementCollection LogWriters
		{
			get { return (LogWriterElementCollection)this["LogWriters"]; }
		}

		[ConfigurationProperty("LogWriterSets")]
		[ConfigurationCollection(typeof(LogWriterSetElementCollection), AddItemName = "LogWriterSet")]
		public LogWriterSetElementCollection LogWriterSets
		{
			get { return (LogWriterSetElementCollection)this["LogWriterSets"]; }
		}

    #endregion

    #region Methods

		/// <summary>
		/// Runs after the section's XML has been read; validation failures surface as plain
		/// Exception, not as ConfigurationErrorsException.
		/// </summary>
		protected override void PostDeserialize()
		{
			base.PostDeserialize();

			// Writer names are gathered first because both set names and assignment targets are
			// checked against them.
			var logWriterNames = new List<string>(LogWriters.Cast<LogWriterElement>().Select(writer => writer.Name));

			// Check the WriterSets to have reference only to defined LogWriters.
			var logWriteSetNames = new List<string>();
			foreach (LogWriterSetElement writerSet in LogWriterSets)
			{
				// A set may not share a name with a writer; for example, a writer and a set both
				// called "File" are rejected.
				if (logWriterNames.Contains(writerSet.Name))
					throw new Exception(Format.Invariant("Name {0} cannot be used for a log writer set and a log writer at the same time", writerSet.Name));
				// Only set names recorded in this loop count as defined for the service and
				// default checks below, so this loop must run before them.
				logWriteSetNames.Add(writerSet.Name);

				foreach (LogWriterAssignmentElement assignment in writerSet.Assignments)
				{
					if (!logWriterNames.Contains(assignment.LogWriter))
					{
						throw new Exception(Format.Invariant("Assignment in set {0} is refering to a non existing LogWriter {1}",
							writerSet.Name, assignment.LogWriter));
					}
				}
			}

			// Check LogSwerviceConfigs to reference only LogWriterSets that are defined.
			foreach (LogServiceElement element in LogServices)
			{
				if (!logWriteSetNames.Contains(element.LogWriterSet))
				{
					throw new Exception(Format.Invariant("Referenced LogWriterSet {0} by service {1} is not defined.",
						element.LogWriterSet, element.Name));
				}
			}

			// A default name that matches no defined set fails here, even when no services are
			// listed at all.
			if (!logWriteSetNames.Contains(DefaultLogWriterSet))
			{
				throw new Exception(Format.Invariant("Default LogWriterSet {0} is not defined.", DefaultLogWriterSet));
			}
		}

    #endregion
	}
}
