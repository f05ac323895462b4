/*
 * Ignores the culture and returns each id's fallback text, so no translations are needed; a null
 * id throws NullReferenceException.
 */
using System.Globalization;

namespace Norlebex.Chinook.Installation.Common.Localization
{
    public class ResourceManagerMock : IResourceManager
    {
        public string Translate(LocalizationId localizationId, CultureInfo cultureInfo)
        {
            return localizationId.FallbackText;
        }
    }
}
