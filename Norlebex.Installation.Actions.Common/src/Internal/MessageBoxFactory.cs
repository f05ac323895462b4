/*
 * Shows a real Windows Forms message box; this is the implementation the public session wrapper
 * constructor uses.
 */
using System.Windows.Forms;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal class MessageBoxFactory : IMessageBoxFactory
    {
        public DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, caption, buttons, icon);
        }
    }
}
