/*
 * Localization keys shared by this assembly; Installation is the word appended to dialog captions,
 * with English as fallback.
 */
using Norlebex.Chinook.Installation.Common.Localization;

namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    internal static class LocalizationIds
    {
        internal static readonly LocalizationId Installation = new LocalizationId("Installation", "Installation");
    }
}
