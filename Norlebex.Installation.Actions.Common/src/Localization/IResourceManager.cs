/*
 * Looks up the text for a localization id in a given culture.
 */
using System.Globalization;

namespace Norlebex.Installation.Actions.Common.Localization
{
    public interface IResourceManager
    {
        string Translate(LocalizationId localizationId, CultureInfo cultureInfo);
    }
}
