/*
 * Chooses between two registry view modes: Win32Only and Win32And64.
 */
namespace Norlebex.Core.Registry
{
	public enum RegistryCompatibility
	{
		Win32Only,

		Win32And64
	}
}
