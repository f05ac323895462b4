/*
 * Configuration entry that assigns one log writer, referred to by name, a severity within a set;
 * both attributes are required.
 */
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogWriterSets
{
	public class LogWriterAssignmentElement : ConfigurationElement
	{
		#region Properties

		[ConfigurationProperty("Severity", IsRequired = true)]
		public LogSeverity Severity
		{
			get { return (LogSeverity)this["Severity"]; }
			set { this["Severity"] = value; }
		}

		[ConfigurationProperty("LogWriter", IsRequired = true)]
		public string LogWriter
		{
			get { return (string)this["LogWriter"]; }
			set { this["LogWriter"] = value; }
		}

    #endregion
	}
}
