/*
 * These extension methods let callers translate an enum value through ITranslationContext or
 * ITranslationManager without giving every argument. When arguments are left out, the overloads
 * pass EnumTranslationType.Normal and a null alternative meaning. They validate their inputs with
 * Guard and then forward to the interface's own three-argument TranslateEnum.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;


namespace Norlebex.PhonemeTest.Library.Presentation.Localization
{
    public static class TranslationContextExtensions
    {
        public static string TranslateEnum<T>(this ITranslationContext translationContext, T enumValue)
        {
            // This delegates to the two-argument overload, so the Guard check on
            // translationContext runs there.
            return TranslateEnum(translationContext, enumValue, EnumTranslationType.Normal);
        }

        public static string TranslateEnum<T>(this ITranslationContext translationContext, T enumValue, EnumTranslationType enumTranslationType)
        {
            Guard.ArgumentNotNull(translationContext, "translationContext");
            return translationContext.TranslateEnum(enumValue, enumTranslationType, null);
        }

        public static string TranslateEnum<T>(this ITranslationContext translationContext, T enumValue, EnumTranslationType enumTranslationType, string alternativeMeaning)
        {
            Guard.ArgumentNotNull(translationContext, "translationContext");
            // An explicit alternative meaning must be non-empty. Callers who have none use the
            // overloads that pass null instead.
            Guard.ArgumentNotNullOrEmpty(alternativeMeaning, "alternativeMeaning");
            return translationContext.TranslateEnum(enumValue, enumTranslationType, alternativeMeaning);
        }

        public static string TranslateEnum<T>(this ITranslationContext translationContext, T enumValue, string alternativeMeaning)
        {
            Guard.ArgumentNotNull(translationContext, "translationContext");
            Guard.ArgumentNotNullOrEmpty(alternativeMeaning, "alternativeMeaning");
            return translationContext.TranslateEnum(enumValue, EnumTranslationType.Normal, alternativeMeaning);
        }
    }


    public static class TranslationManagerExtensions
    {
        public static string TranslateEnum<T>(this ITranslationManager translationManager, T enumValue)
        {
            // This passes Normal as the translation type and null as the alternative meaning, like
            // the shortest context overload.
            return translationManager.TranslateEnum(enumValue, EnumTranslationType.Normal, null);
        }
    }
}
