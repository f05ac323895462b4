/*
 * Extends the action context with the detected running mode and key-based access to session
 * properties and custom action data, in plain and Try forms.
 */
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common
{
    public interface ISession : IActionContext
    {
        RunningMode Mode { get; }

        string GetSessionData(string key);

        bool TryGetSessionData(string key, out string data);

        void SetSessionData(string key, string value);

        bool TryGetCustomActionData(string key, out string data);

        string GetCustomActionData(string key);
    }
}
