/*
 * Chains several setting sources into one, asking each in the order they were passed to the
 * constructor and returning the first hit.
 */
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{

    public class CombinedConfigSettingsAccess : IConfigSettingsAccess
    {
        private readonly IConfigSettingsAccess[] _wrappedConfigSettingsAccesses;
        public CombinedConfigSettingsAccess(params IConfigSettingsAccess[] wrappedConfigSettingsAccesses)
        {
            _wrappedConfigSettingsAccesses = Guard.ArgumentNotNull(wrappedConfigSettingsAccesses, "wrappedConfigSettingsAccesses");
        }

        /// <summary>
        /// The first match wins. With sources (a, b) and a key present in both, a's value is
        /// returned and b is never asked. With no sources at all the result is false.
        /// </summary>
        public bool TryGetSetting(string settingKey, out string settingValue)
        {
            foreach (var configSettingsAccess in _wrappedConfigSettingsAccesses)
            {
                if (configSettingsAccess.TryGetSetting(settingKey, out settingValue))
                {
                    return true;
                }
            }

            settingValue = null;
            return false;
        }
    }
}
