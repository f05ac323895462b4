/*
 * Holds one shared resource manager for the common caption word "Installation". It is built once
 * in the static constructor and given to every SessionWrapper created through its public
 * constructor. Resource sets are keyed by two-letter language name. A culture outside de, es, fr
 * and nl finds no set, so translation falls back to the English text stored in the LocalizationId.
 */
using System.Collections.Generic;
using System.Resources;

using Norlebex.Chinook.Installation.Common.Localization;

namespace Norlebex.Chinook.Installation.Common.CustomActions.Internal
{
    internal static class ResourceManagerOwner
    {
        private static readonly LocalizationResourceManager CommonResourceManager;

        static ResourceManagerOwner()
        {
            // Example: culture es-ES has the two-letter name "es", so the caption word becomes
            // "Instalación"; en-US finds no key and gets the fallback "Installation".
            var resourceSetDictionary = new Dictionary<string, ResourceSet>
                                        {
                                            {"de", new LocalizationResourceSet {{LocalizationIds.Installation, "Installation"}}},
                                            {"es", new LocalizationResourceSet {{LocalizationIds.Installation, "Instalación"}}},
                                            {"fr", new LocalizationResourceSet {{LocalizationIds.Installation, "Installation"}}},
                                            {"nl", new LocalizationResourceSet {{LocalizationIds.Installation, "Installatie"}}},
                                        };
            CommonResourceManager = new LocalizationResourceManager(resourceSetDictionary);
        }

        public static IResourceManager GetCommonResourceManager()
        {
            return CommonResourceManager;
        }
    }
}
