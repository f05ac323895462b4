/*
 * Enum translation variants, plus a provider that turns an enum value, a variant and an optional
 * alternative meaning into a localization key.
 */
namespace Norlebex.Core.Presentation.Localization {
    public enum EnumTranslationType {
        Normal,
        Description,
        Short,
        DescriptionTitle
    }

    public interface IEnumLocalizationKeyProvider {
        string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);
    }
}
