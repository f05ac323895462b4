using System.Globalization;

namespace Norlebex.Installation.Actions.Common.Localization
{
    /// <summary>
    /// Resource manager for use in unit testing only.
    /// Returns the fallback text of the localization instead of its translated value.
    /// </summary>
    public class ResourceManagerMock : IResourceManager
    {
        #region Public

        public string Translate(LocalizationId localizationId, CultureInfo cultureInfo)
        {
            return localizationId.FallbackText;
        }

        #endregion Public
    }
}
