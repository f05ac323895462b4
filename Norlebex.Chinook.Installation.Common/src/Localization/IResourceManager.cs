/*
 * Turns a localization id into text for the given culture.
 */
using System.Globalization;

namespace Norlebex.Chinook.Installation.Common.Localization
{
    public interface IResourceManager
    {
        string Translate(LocalizationId localizationId, CultureInfo cultureInfo);
    }
}
