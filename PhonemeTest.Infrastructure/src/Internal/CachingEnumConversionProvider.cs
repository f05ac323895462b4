namespace Norlebex.PhonemeTest.Infrastructure.Internal
{
    using Norlebex.Core;
    using Norlebex.Core.Settings;

    /// <summary>
    /// class that forwards to the static EnumConversion to enable that non static references to the methods can be injected into classes that need to convert enums
    /// </summary>
    public class CachingEnumConversionProvider : IEnumConversionProvider
    {
        #region IEnumConversion Members

        /// <summary>
        /// Converts the string representation of the name or numeric value of one or more
        /// enumerated constants to an equivalent enumerated object.
        /// 
        /// <example>
        /// Example usage in trigger-rule-code
        /// switch (SCREEN)
        /// {
        ///     case EnumVal&lt;eNavigationTarget&gt;("sTartscReen"): // is actually replaced by "case eNavigationTarget.StartScreen: ..."
        ///     // ...
        /// 
        /// }
        /// </example>
        /// </summary>
        /// <typeparam name="TEnum">Enumeration type</typeparam>
        /// <param name="enumString">string containing the enum value to convert</param>
        /// <param name="enumVal">Enum value represented by the given string, null if not possible to convert</param>
        /// <returns>true, if possible to convert string</returns>
        public bool TryStringToEnum<TEnum>(string enumString, out TEnum enumVal) where TEnum : struct
        {
            // Each TEnum uses its own static EnumConversion<TEnum>, so any conversion state is
            // held per enum type.
            return EnumConversion<TEnum>.TryStringToEnum(enumString, out enumVal);
        }

        /// <summary>
        /// Forwards to the same per-type EnumConversion, so converting back follows the same rules
        /// as TryStringToEnum.
        /// </summary>
        public string EnumToString<TEnum>(TEnum enumVal) where TEnum : struct
        {
            return EnumConversion<TEnum>.EnumToString(enumVal);
        }

        #endregion
    }
}
