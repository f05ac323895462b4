/*
 * Session view handed to custom actions: logging, localized status and message output, and data
 * access. IsDeferred tells callers whether values come from CustomActionData or from session
 * properties.
 */
using Norlebex.Chinook.Installation.Common.Localization;

namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public interface ISession : ILogService
    {
        void Status(LocalizationId localizationId);
        void ShowMessage(LocalizationId localizationId, MessageIconType iconType);

        bool IsDeferred { get; }

        string GetSessionData(string key);
        bool TryGetCustomActionData(string key, out string data);
        string GetCustomActionData(string key);
    }
}
