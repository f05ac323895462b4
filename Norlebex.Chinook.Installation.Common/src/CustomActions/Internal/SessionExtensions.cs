/*
 * Sends a status line to the installer as an ActionStart message, then pumps the calling thread's
 * Windows message queue so that a UI on that thread can repaint.
 */
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;

namespace Norlebex.Chinook.Installation.Common.CustomActions.Internal
{
    public static class SessionExtensions
    {
        public static MessageResult WriteStatus(this Session session, string status)
        {
            // ActionStart records carry the action name, the description shown to the user (here
            // the status text), and a template for progress lines.
            var record = new Record(3);
            record[1] = "callAddProgressInfo";
            record[2] = status;
            record[3] = "Incrementing tick [1] of [2]";
            var result = session.Message(InstallMessage.ActionStart, record);
            Application.DoEvents();

            return result;
        }
    }
}
