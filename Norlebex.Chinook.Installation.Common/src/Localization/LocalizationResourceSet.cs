/*
 * Resource set filled in code through collection initializers, which call Add.
 */
using System.Resources;

namespace Norlebex.Chinook.Installation.Common.Localization
{
    public class LocalizationResourceSet : ResourceSet
    {
        public void Add(LocalizationId localizationId, string translation)
        {
            localizationId.ArgumentNotNull("localizationId");
            translation.ArgumentNotNull("translation");
            // Entries go into the base Table keyed by Id; adding the same id twice throws
            // ArgumentException.
            Table.Add(localizationId.Id, translation);
        }
    }
}
