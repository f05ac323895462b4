/*
 * Enumerates four kinds of list change: add, remove, change, reset.
 */
namespace Norlebex.Core.Collections
{
	public enum ListAction
	{
		Add,
		Remove,
		Change,
		Reset
	}
}
