/*
 * Opens local-machine registry subkeys, optionally under a RegistryCompatibility mode.
 */
namespace Norlebex.Core.Registry
{
	public interface IRegistry
	{
		IRegistryKey OpenLocalMachineSubKey(string name);

		IRegistryKey OpenLocalMachineSubKey(string name, RegistryCompatibility compatibilityMode);
	}
}
