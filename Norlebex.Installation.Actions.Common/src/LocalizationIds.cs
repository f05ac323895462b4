/*
 * Holds the localization ids shared by the common actions, such as the caption suffix.
 */
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Common
{
    internal static class LocalizationIds
    {
        internal static readonly LocalizationId Installation = new LocalizationId("Installation", "Installation");
    }
}
