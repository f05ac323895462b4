/*
 * Converts enum values to stored strings and back; TryStringToEnum reports a parse failure instead
 * of throwing.
 */
namespace Norlebex.Core.Settings
{
    public interface IEnumConversionProvider
    {
        bool TryStringToEnum<TEnum>(string enumString, out TEnum enumVal) where TEnum : struct;
        string EnumToString<TEnum>(TEnum enumVal) where TEnum : struct;
    }
}
