/*
 * Serves translations from an in-memory map of two-letter language names to resource sets instead
 * of resource files. It returns the id's fallback text when a culture has no entry or the entry is
 * empty.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Localization
{
    public class LocalizationResourceManager : ResourceManager, IResourceManager
    {
        private readonly Dictionary<string, ResourceSet> _resourceSets;
        private readonly ResourceSet _emptyResourceSet = new LocalizationResourceSet();

        public LocalizationResourceManager(Dictionary<string, ResourceSet> resourceSets)
        {
            _resourceSets = resourceSets;
        }

        public string Translate(LocalizationId localizationId, CultureInfo cultureInfo)
        {
            localizationId.ArgumentNotNull("localizationId");
            // The base GetString obtains its sets through InternalGetResourceSet, which is
            // overridden below to read the dictionary.
            string localization = GetString(localizationId.Id, cultureInfo);
            if (!string.IsNullOrEmpty(localization))
            {
                return localization;
            }
            return localizationId.FallbackText;
        }

        #region ForTesting

        internal IEnumerable<string> SupportedLanguageNames
        {
            get { return _resourceSets.Keys; }
        }

        internal ResourceSet GetResourceSetForLanguageName(string languageName)
        {
            return _resourceSets[languageName];
        }

        #endregion

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            ResourceSet resourceSet;
            // Only the two-letter language name is used, so "es-MX" and "es-ES" share the Spanish
            // set. Unknown languages get the empty set, which makes GetString return null.
            string cultureName = culture.TwoLetterISOLanguageName;
            if (_resourceSets.TryGetValue(cultureName, out resourceSet))
            {
                return resourceSet;
            }
            return _emptyResourceSet;
        }
    }
}
