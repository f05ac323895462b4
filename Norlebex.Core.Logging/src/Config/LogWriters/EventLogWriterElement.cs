/*
 * Event log writer entry, read from the ElementName tag; its required SourceName is passed to the
 * EventLogWriter built for it.
 */
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogWriters
{
	public class EventLogWriterElement : LogWriterElement
	{
		#region Fields

		public const string ElementName = "EventLogWriter";

		#endregion

		#region Properties

		[ConfigurationProperty("SourceName", IsRequired = true)]
		public string SourceName
		{
			get { return (string)this["SourceName"]; }
			set { this["SourceName"] = value; }
		}

    #endregion
	}
}
