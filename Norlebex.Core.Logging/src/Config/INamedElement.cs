/*
 * A configuration element that exposes a Name.
 */
namespace Norlebex.Core.Logging.Config
{
	public interface INamedElement
	{
		string Name { get; }
	}
}
