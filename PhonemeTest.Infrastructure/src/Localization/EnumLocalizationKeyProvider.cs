/*
 * Builds resource keys for enum values. The key is a namespace taken from the enum type's full
 * name, optionally suffixed with an alternative meaning, followed by the value's text and a
 * postfix chosen by translation type.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Localization
{
    using System;
    using Norlebex.Core;
    using Norlebex.Core.Presentation.Localization;

    /// <summary>
    /// Builds resource keys for enum values. For example, Norlebex.Chinook.A.Color.Red with Short
    /// gives "Enums.A.Color.Red.Short".
    /// </summary>
    public class EnumLocalizationKeyProvider : IEnumLocalizationKeyProvider
    {
        /// <summary>
        /// Only this exact prefix is shortened; enums in other namespaces get "Enums." placed in
        /// front of their full name.
        /// </summary>
        private const string TrimmedNamespacePrefix = "Norlebex.Chinook.";
        private const string EnumsNamespacePrefix = "Enums.";
        private const string LastSeparator = ".";
        private const string AlternativeMeaningSeparator = "_";
        private const string DescriptionPostfix = ".Description";
        private const string ShortPostfix = ".Short";
        private const string DescriptionTitlePostfix = ".DescriptionTitle";

        #region IEnumLocalizationKeyProvider Members

        /// <summary>
        /// A null or empty alternativeMeaning both select the plain namespace.
        /// </summary>
        public string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
        {
            Guard.ArgumentNotNull(enumValue, "enumValue");
            var actualEnumLocalizationNamespace = string.IsNullOrEmpty(alternativeMeaning)
                ? GetEnumLocalizationNamespaceFromType(enumValue.GetType())
                : GetEnumLocalizationNamespaceFromType(enumValue.GetType(), alternativeMeaning);

            return GetEnumValueLocalizationKey(actualEnumLocalizationNamespace, enumValue, translationType);
        }

        #endregion

        public static string GetEnumLocalizationNamespaceFromType(Type type)
        {
            Guard.ArgumentNotNull(type, "type");

            var typeFullName = type.FullName;

            // When the type has no full name, the namespace is empty and the key is just the value
            // text plus its postfix.
            if (string.IsNullOrEmpty(typeFullName))
            {
                return string.Empty;
            }

            // Replace acts on every occurrence of the prefix in the name, not only the leading
            // one. Nested types keep the '+' from FullName, e.g. "Outer+Color".
            if (typeFullName.StartsWith(TrimmedNamespacePrefix))
            {
                return typeFullName.Replace(TrimmedNamespacePrefix, EnumsNamespacePrefix) + LastSeparator;
            }

            // Example: System.DayOfWeek gives "Enums.System.DayOfWeek.".
            return EnumsNamespacePrefix + typeFullName + LastSeparator;
        }


        public static string GetEnumLocalizationNamespaceFromType(Type type, string alternativeMeaning)
        {
            Guard.ArgumentNotNull(type, "type");
            // alternativeMeaning must be non-empty here; the instance method only calls this
            // overload in that case.
            Guard.ArgumentNotNullOrEmpty(alternativeMeaning, "alternativeMeaning");

            var typeFullName = type.FullName;

            if (string.IsNullOrEmpty(typeFullName))
            {
                return string.Empty;
            }

            if (typeFullName.StartsWith(TrimmedNamespacePrefix))
            {
                // With an alternative meaning, "Norlebex.Chinook.A.Color" plus "x" gives
                // "Enums.A.Color_x.".
                return typeFullName.Replace(TrimmedNamespacePrefix, EnumsNamespacePrefix) + AlternativeMeaningSeparator + alternativeMeaning + LastSeparator;
            }

            // Example: System.DayOfWeek with "x" gives "Enums.System.DayOfWeek_x.".
            return EnumsNamespacePrefix + typeFullName + AlternativeMeaningSeparator + alternativeMeaning + LastSeparator;
        }

        /// <summary>
        /// enumValue is appended through ToString: a defined value gives its member name, and an
        /// undefined one gives its number, e.g. "5".
        /// </summary>
        internal static string GetEnumValueLocalizationKey(string enumLocalizationNamespace, object enumValue, EnumTranslationType translationType)
        {
            Guard.ArgumentNotNull(enumLocalizationNamespace, "enumLocalizationNamespace");
            Guard.ArgumentNotNull(enumValue, "enumValue");

            if (translationType == EnumTranslationType.Description)
                return enumLocalizationNamespace + enumValue + DescriptionPostfix;

            if (translationType == EnumTranslationType.DescriptionTitle)
                return enumLocalizationNamespace + enumValue + DescriptionTitlePostfix;

            if (translationType == EnumTranslationType.Short)
                return enumLocalizationNamespace + enumValue + ShortPostfix;

            // Any other translation type gets no postfix; e.g. DayOfWeek.Monday gives
            // "Enums.System.DayOfWeek.Monday".
            return enumLocalizationNamespace + enumValue;
        }
    }
}
