/*
 * Holds the single resource manager for texts shared by all actions. It is built once in the
 * static constructor, with translations keyed by two-letter language name.
 */
using System.Collections.Generic;
using System.Resources;
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal static class ResourceManagerOwner
    {
        private static readonly LocalizationResourceManager CommonResourceManager;

        static ResourceManagerOwner()
        {
            // Only these four languages have entries. Any other culture, English included, gets an
            // empty set and therefore the fallback text of the LocalizationId.
            var resourceSets = new Dictionary<string, ResourceSet> {
                { 
                    "de",
                    new LocalizationResourceSet {
                        { LocalizationIds.Installation, "Installation" },
                    }
                },
                { 
                    "es",
                    new LocalizationResourceSet {
                        { LocalizationIds.Installation, "Instalación" },
                    }
                },
                {
                    "fr",
                    new LocalizationResourceSet {
                        { LocalizationIds.Installation, "Installation" },
                    }
                },
                { 
                    "nl",
                    new LocalizationResourceSet {
                        { LocalizationIds.Installation, "Installatie" },
                    }
                },
            }; 
            CommonResourceManager = new LocalizationResourceManager(resourceSets);
        }

        /// <summary>
        /// Every caller receives the same shared instance.
        /// </summary>
        public static IResourceManager GetCommonResourceManager()
        {
            return CommonResourceManager;
        }
    }
}
