/*
 * A resource set filled in code through collection initializers. Add stores each translation under
 * the id's key, and adding the same id twice throws.
 */
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Localization
{
    public class LocalizationResourceSet : System.Resources.ResourceSet
    {
        public void Add(LocalizationId localizationId, string translation)
        {
            localizationId.ArgumentNotNull("localizationId");
            translation.ArgumentNotNull("translation");
            Table.Add(localizationId.Id, translation);
        }
    }
}
