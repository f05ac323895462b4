namespace Norlebex.Core.Presentation.Localization
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Defines the interface for a class responsible for language configuration and further translations management.
    /// </summary>
    public interface ITranslationManager : ITranslationProvider
    {
        /// <summary>
        /// Occurs if a new language has been set.
        /// </summary>
        event EventHandler<EventArgs> LanguageChanged;

        /// <summary>
        /// Refreshes the registered controls.
        /// </summary>
        void ForceRefresh();
 
        /// <summary>
        /// Changes the language if the specified culture info is not the same as the current culture info.
        /// </summary>
        /// <param name="cultureInfo">The new culture info to be set.</param>
        void ChangeLanguage(CultureInfo cultureInfo);

        /// <summary>
        /// Translates the specified translation key.
        /// </summary>
        /// <param name="translationKey">The translation key.</param>
        /// <returns>The translation value.</returns>
        string Translate(string translationKey);

        /// <summary>
        /// Translates an enum value
        /// </summary>
        /// <param name="enumValue">the enum value</param>
        /// <param name="translationType">translation type</param>
        /// <param name="alternativeMeaning">alternative meaning</param>
        /// <returns>translation of the enum value or the enum value itself if no translation is found</returns>
        string TranslateEnum(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);

        /// <summary>
        /// Translates an enum value
        /// </summary>
        /// <param name="translation">the translation string, if found</param>
        /// <param name="enumValue">the enum value</param>
        /// <param name="translationType">translation type</param>
        /// <param name="alternativeMeaning">alternative meaning</param>
        /// <returns>whether a translation has been found</returns>
        bool TryToTranslateEnum(out string translation, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);
        
        /// <summary>
        /// Gets the language.
        /// </summary>
        CultureInfo Language { get; }
    }
}
