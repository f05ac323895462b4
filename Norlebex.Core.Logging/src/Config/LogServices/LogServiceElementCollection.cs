/*
 * Named collection of log service entries, keyed by Name.
 */
namespace Norlebex.Core.Logging.Config.LogServices
{
	public class LogServiceElementCollection :
		BaseNamedElementCollection<LogServiceElement>
	{
	}
}
