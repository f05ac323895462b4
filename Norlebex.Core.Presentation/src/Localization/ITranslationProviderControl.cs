namespace Norlebex.Core.Presentation.Localization
{
    using System.Globalization;

    /// <summary>
    /// Translation provider.
    /// </summary>
    public interface ITranslationProviderControl
    {

        /// <summary>
        /// Translates the specified translation key.
        /// </summary>
        /// <param name="translationKey">The translation key.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>The translation value.</returns>
        string TranslateByCulture(string translationKey, CultureInfo cultureInfo);

        /// <summary>
        /// Tries to translate the specified translation key.
        /// </summary>
        /// <param name="translation">the translation string</param>
        /// <param name="translationKey">The translation key.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>true if succeded</returns>
        bool TryToTranslateByCulture(out string translation, string translationKey, CultureInfo cultureInfo);

        /// <summary>
        /// Clears the translation cache.
        /// </summary>
        void ClearCache();
    }
}
