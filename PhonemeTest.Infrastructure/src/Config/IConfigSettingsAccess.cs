/*
 * Looks up a string setting by key: a bool result, with the value passed back through out.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public interface IConfigSettingsAccess
    {
        bool TryGetSetting(string settingKey, out string settingValue);
    }
}
