/*
 * Shows a real Windows Forms message box; the call blocks until the user closes it and returns the
 * button pressed.
 */
using System.Windows.Forms;

namespace Norlebex.Chinook.Installation.Common.CustomActions.Internal
{
    internal class MessageBoxFactory : IMessageBoxFactory
    {
        public DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, caption, buttons, icon);
        }
    }
}
