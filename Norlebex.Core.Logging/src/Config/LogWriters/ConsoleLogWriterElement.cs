/*
 * Console writer entry that has only a Name, read from the ElementName tag.
 */
namespace Norlebex.Core.Logging.Config.LogWriters
{
	public class ConsoleLogWriterElement : LogWriterElement
	{
		#region Fields

		public const string ElementName = "ConsoleLogWriter";
    #endregion
	}
}
