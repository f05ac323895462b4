/*
 * Lets message box display be replaced, returning the button the user chose.
 */
using System.Windows.Forms;

namespace Norlebex.Installation.Actions.Common.Internal
{
    public interface IMessageBoxFactory
    {
        DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
    }
}
