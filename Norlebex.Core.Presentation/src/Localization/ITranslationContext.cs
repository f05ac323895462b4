namespace Norlebex.Core.Presentation.Localization
{
    using System.Globalization;

    /// <summary>
    /// This interface can be used to emphasize that this is a binding source that can be used to translate UI elements.
    /// Type safe bindings are generated for each context.
    /// </summary>
    public interface ITranslationContext
    {
        /// <summary>
        /// Gets the translation provider.
        /// </summary>
        ITranslationProvider Provider { get; }

        /// <summary>
        /// Gets the language.
        /// </summary>
        CultureInfo Language { get; }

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
    }
}
