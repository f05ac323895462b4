/*
 * File writer entry, read from the ElementName tag. It gives a file name relative to the log
 * folder, plus limits on file size and backup count.
 */
using System.ComponentModel;
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogWriters
{
	public class FileLogWriterElement : LogWriterElement
	{
		#region Fields

		public const string ElementName = "FileLogWriter";
    #endregion

		#region Properties

		[ConfigurationProperty("FileName", IsRequired = true, DefaultValue = null)]
		public string FileName
		{
			get { return (string)this["FileName"]; }
			set { this["FileName"] = value; }
		}

		/// <summary>
		/// Defaults to one backup file when the attribute is omitted.
		/// </summary>
		[ConfigurationProperty("MaxBackupFileCount", IsRequired = false, DefaultValue = 1)]
		public int MaxBackupFileCount
		{
			get { return (int)this["MaxBackupFileCount"]; }
			set { this["MaxBackupFileCount"] = value; }
		}

		/// <summary>
		/// Defaults to 5,000,000, the value passed on as the file writer's maximum size.
		/// </summary>
		[ConfigurationProperty("MaxFileLength", IsRequired = false, DefaultValue = 5000000L)]
		public long MaxFileLength
		{
			get { return (long)this["MaxFileLength"]; }
			set { this["MaxFileLength"] = value; }
		}

    #endregion
	}
}
