/*
 * Converts enums with Enum.TryParse and ToString, optionally ignoring case when parsing.
 */
using System;

namespace Norlebex.Core.Settings.Internal
{
    public class ReflectionBasedEnumConversionProvider : IEnumConversionProvider
    {
        private readonly bool _ignoreCaseOnEnumStringParsing;

        public ReflectionBasedEnumConversionProvider(bool ignoreCaseOnEnumStringParsing)
        {
            _ignoreCaseOnEnumStringParsing = ignoreCaseOnEnumStringParsing;
        }

        public bool TryStringToEnum<TEnum>(string enumString, out TEnum enumVal) where TEnum : struct
        {
            // Numeric text such as "2" also parses, even without a matching member.
            return Enum.TryParse(enumString, _ignoreCaseOnEnumStringParsing, out enumVal);
        }

        public string EnumToString<TEnum>(TEnum enumVal) where TEnum : struct
        {
            // An undefined value gives its number, which TryStringToEnum reads back.
            return enumVal.ToString();
        }
    }
}
