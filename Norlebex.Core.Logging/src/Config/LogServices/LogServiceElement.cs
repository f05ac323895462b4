/*
 * Configuration entry that maps a service name to a log writer set by name, with an optional
 * severity; an absent Severity reads as null and is passed on unchanged.
 */
using System.ComponentModel;
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogServices
{
	public class LogServiceElement : BaseNamedElement
	{
		#region Properties

		[ConfigurationProperty("LogWriterSet", IsRequired = true)]
		public string LogWriterSet
		{
			get { return (string)this["LogWriterSet"]; }
			set { this["LogWriterSet"] = value; }
		}

		[ConfigurationProperty("Severity", IsRequired = false, DefaultValue = null)]
		public LogSeverity? Severity
		{
			get { return (LogSeverity?)this["Severity"]; }
			set { this["Severity"] = value; }
		}

    #endregion
	}
}
