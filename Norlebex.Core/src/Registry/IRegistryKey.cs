/*
 * Reads a registry key's value names and its string values by name.
 */
namespace Norlebex.Core.Registry
{
	public interface IRegistryKey
	{
		string[] GetValueNames();

		string GetStringValue(string valueName);
	}
}
