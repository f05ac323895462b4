/*
 * Named collection of log writer sets, keyed by set Name.
 */
namespace Norlebex.Core.Logging.Config.LogWriterSets
{
	public class LogWriterSetElementCollection :
		BaseNamedElementCollection<LogWriterSetElement>
	{
	}
}
