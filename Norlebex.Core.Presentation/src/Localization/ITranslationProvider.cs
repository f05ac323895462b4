namespace Norlebex.Core.Presentation.Localization
{
    using System.Globalization;

    /// <summary>
    /// Translation provider.
    /// </summary>
    public interface ITranslationProvider
    {
        /// <summary>
        /// Translates the specified translation key.
        /// </summary>
        /// <param name="translationKey">The translation key.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>The translation value.</returns>
        string TranslateByCulture(string translationKey, CultureInfo cultureInfo);

        /// <summary>
        /// Translates an enum value
        /// </summary>
        /// <param name="enumValue">the enum value</param>
        /// <param name="translationType">translation type</param>
        /// <param name="alternativeMeaning">alternative meaning</param>
        /// <param name="cultureInfo">The culture info</param>
        /// <returns>translation of the enum value or the enum value itself if no translation is found</returns>
        string TranslateEnumByCulture(CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);

        /// <summary>
        /// Translates an enum value
        /// </summary>
        /// <param name="translation">the translation string, if found</param>
        /// <param name="cultureInfo">The culture info</param>
        /// <param name="enumValue">the enum value</param>
        /// <param name="translationType">translation type</param>
        /// <param name="alternativeMeaning">alternative meaning</param>
        /// <returns>whether a translation has been found</returns>
        bool TryToTranslateEnumByCulture(out string translation, CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType,
            string alternativeMeaning = null);
    }
}
