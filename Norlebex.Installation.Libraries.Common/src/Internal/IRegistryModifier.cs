/*
 * Contract for writing, reading and deleting registry data, with reads and writes resolved under a
 * base key the caller supplies.
 */
using Microsoft.Win32;

namespace Norlebex.Installation.Libraries.Common.Internal
{
    public interface IRegistryModifier
    {
        void SaveToRegistry(string keyPath, RegistryKey registryKey, string name, object valueToSave);

        string ReadFromRegistry(string keyPath, RegistryKey registryKey, string keyName);

        void DeleteRegistryKey(string subKeyName);
    }
}
