/*
 * Adds two session helpers: custom action data lookup with a fallback value, and sending a status
 * text to the installer as an action-start message.
 */
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal static class SessionExtensions
    {
        public static string GetCustomActionData(this ISession session, string key, string fallbackValue)
        {
            string data;
            if (session.TryGetCustomActionData(key, out data))
            {
                return data;
            }
            return fallbackValue;
        }

        public static MessageResult WriteStatus(this Session session, string status)
        {
            // For an ActionStart message, field 1 holds the action name, field 2 the description
            // shown as status, and field 3 the template for later action data messages.
            var record = new Record(3);
            record[1] = "callAddProgressInfo";
            record[2] = status;
            record[3] = "Incrementing tick [1] of [2]";
            MessageResult result = session.Message(InstallMessage.ActionStart, record);
            Application.DoEvents();
            return result;
        }
    }
}
