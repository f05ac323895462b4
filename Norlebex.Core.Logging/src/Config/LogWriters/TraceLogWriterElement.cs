using System.ComponentModel;
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogWriters
{
	public class TraceLogWriterElement : LogWriterElement
	{
		#region Fields

		/// <summary>
		/// XML tag that produces a trace writer.
		/// </summary>
		public const string ElementName = "TraceLogWriter";
		
    #endregion

		#region Properties

		/// <summary>
		/// Null leaves auto-flush unset on the TraceLogWriter.
		/// </summary>
		[ConfigurationProperty("AutoFlush", IsRequired = false, DefaultValue = null)]
		public bool? AutoFlush
		{
			get { return (bool?)this["AutoFlush"]; }
			set { this["AutoFlush"] = value; }
		}

    #endregion
	}
}
