/*
 * Two installation variants; ProductEnvironment parses one from the "AppInstVariant" app setting.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    public enum AppInstVariant
    {
        Customer, Internal
    }
}
