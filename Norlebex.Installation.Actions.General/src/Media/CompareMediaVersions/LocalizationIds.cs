/*
 * Holds the single localized status message that CompareMediaVersionsAction shows through
 * context.Status when it begins comparing media and sound versions.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Media.CompareMediaVersions
{
    public class LocalizationIds
    {
        public static readonly LocalizationId StatusCompareMediaVersionsActionStart =
            new LocalizationId("CompareMediaVersions.StatusCompareMediaVersionsActionStart",
                               "Comparing Media and Sounds versions...");
    }
}
