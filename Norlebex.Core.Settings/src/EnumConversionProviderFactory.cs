/*
 * Builds the Enum.TryParse-based enum converter; the optional flag makes name matching
 * case-insensitive and defaults to case-sensitive.
 */
using Norlebex.Core.Settings.Internal;

namespace Norlebex.Core.Settings
{
    public static class EnumConversionProviderFactory
    {
        public static IEnumConversionProvider CreateReflectionBasedEnumConversionProvider(bool ignoreCaseOnEnumStringParsing = false)
        {
            return new ReflectionBasedEnumConversionProvider(ignoreCaseOnEnumStringParsing);
        }
    }
}
