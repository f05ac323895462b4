/*
 * Implements registry access with Microsoft.Win32. Writes and reads open a subkey under the given
 * base key. When that subkey is missing, a write does nothing and a read returns null. Deletion
 * always works under the current user hive.
 */
using System.Globalization;
using Microsoft.Win32;

namespace Norlebex.Installation.Libraries.Common.Internal
{
    public class RegistryModifier : IRegistryModifier
    {
        public void SaveToRegistry(string keyPath, RegistryKey registryKey, string name, object valueToSave)
        {
            registryKey = registryKey.OpenSubKey(keyPath, true);

            if (registryKey == null) return;

            registryKey.SetValue(name, valueToSave);

            registryKey.Close();
        }

        public string ReadFromRegistry(string keyPath, RegistryKey registryKey, string keyName)
        {
            registryKey = registryKey.OpenSubKey(keyPath);

            if (registryKey == null) return null;

            // The value name is upper-cased with the invariant culture before lookup; registry
            // names are case-insensitive, and a value that is not a string makes the cast throw.
            return (string)registryKey.GetValue(keyName.ToUpper(CultureInfo.InvariantCulture));
        }

        public void DeleteRegistryKey(string subKeyName)
        {
            // remove branch in the registry hive
            Registry.CurrentUser.DeleteSubKeyTree(subKeyName);
        }

    }
}
