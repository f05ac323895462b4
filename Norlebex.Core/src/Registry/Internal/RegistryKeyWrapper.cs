/*
 * Adapts a RegistryKey to IRegistryKey, passing value-name and value reads through to it.
 */
using Microsoft.Win32;

namespace Norlebex.Core.Registry.Internal
{
	public sealed class RegistryKeyWrapper : IRegistryKey
	{
		private readonly RegistryKey _registryKey;

		public RegistryKeyWrapper(RegistryKey registryKey)
		{
			_registryKey = Guard.ArgumentNotNull(registryKey, "registryKey");
		}

		public string[] GetValueNames()
		{
			return _registryKey.GetValueNames();
		}

		public string GetStringValue(string valueName)
		{
			// A missing value, or one stored as any non-string type, comes back as null.
			return _registryKey.GetValue(valueName) as string;
		}

		public override string ToString()
		{
			return _registryKey.ToString();
		}
	}
}
