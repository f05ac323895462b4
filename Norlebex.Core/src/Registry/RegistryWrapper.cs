/*
 * Opens HKEY_LOCAL_MACHINE subkeys, returning them as IRegistryKey wrappers, or null when the key
 * does not exist.
 */
using Microsoft.Win32;
using Norlebex.Core.Registry.Internal;
using Norlebex.Core.Win32;
using System;
using System.Globalization;
using System.Security;

namespace Norlebex.Core.Registry
{
	public class RegistryWrapper : IRegistry
	{
		private readonly bool _isWow64Process;

		public RegistryWrapper()
		{
			this._isWow64Process = SafeNativeMethods.IsWow64Process();
		}

		public IRegistryKey OpenLocalMachineSubKey(string name, RegistryCompatibility compatibilityMode)
		{
			// In Win32And64 mode, when the constructor's IsWow64Process check was true, the whole
			// name is lowercased and each "software" is replaced, so "Software\Foo" becomes
			// "SOFTWARE\Wow6432Node\foo".
			if (compatibilityMode == RegistryCompatibility.Win32And64 && _isWow64Process)
			{
				// translate x32 reg keys to x86 and x64 keys
				name = name.ToLower(CultureInfo.InvariantCulture).Replace("software", @"SOFTWARE\Wow6432Node");
			}

			RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(name);
			if (key == null)
			{
				return null;
			}

			return new RegistryKeyWrapper(key);
		}

		public IRegistryKey OpenLocalMachineSubKey(string name)
		{
			return OpenLocalMachineSubKey(name, RegistryCompatibility.Win32And64);
		}
	}
}
