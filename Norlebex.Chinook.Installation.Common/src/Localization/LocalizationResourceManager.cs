/*
 * ResourceManager that is filled from an in-memory dictionary of resource sets keyed by two-letter
 * language name, instead of from embedded resources. Translate asks the base GetString, which
 * reaches the overridden InternalGetResourceSet for each culture it tries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Norlebex.Chinook.Installation.Common.Localization
{
    public class LocalizationResourceManager : ResourceManager, IResourceManager
    {
        public LocalizationResourceManager(Dictionary<string, ResourceSet> resourceSets)
        {
            _resourceSets = resourceSets;
        }

        public string Translate(LocalizationId localizationId, CultureInfo cultureInfo)
        {
            localizationId.ArgumentNotNull("localizationId");

            // Example: fr-CA maps to "fr" and finds the French set, if the dictionary has one.
            var translation = GetString(localizationId.Id, cultureInfo);
            // A null or empty translation both fall back to FallbackText, so callers always get
            // the id's text at least.
            if (!string.IsNullOrEmpty(translation))
            {
                return translation;
            }

            return localizationId.FallbackText;
        }

        internal IEnumerable<string> SupportedLanguageNames
        {
            get { return _resourceSets.Keys; }
        }

        internal ResourceSet GetResourceSetForLanguageName(string languageName)
        {
            // Uses the dictionary indexer, so an unknown name throws KeyNotFoundException.
            return _resourceSets[languageName];
        }

        /// <summary>
        /// Only the two-letter language name is matched, and the create and parent flags are
        /// ignored. An unmatched culture gets the shared empty set, in which GetString finds
        /// nothing and yields null.
        /// </summary>
        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            ResourceSet resourceSet;
            var languageName = culture.TwoLetterISOLanguageName;
            if (_resourceSets.TryGetValue(languageName, out resourceSet))
            {
                return resourceSet;
            }

            return _emptyResourceSet;
        }

        private readonly Dictionary<string, ResourceSet> _resourceSets;
        private readonly ResourceSet _emptyResourceSet = new LocalizationResourceSet();
    }
}
