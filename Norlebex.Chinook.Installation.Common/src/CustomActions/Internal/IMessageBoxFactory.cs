/*
 * Message box seam, so that SessionWrapper's internal constructor can be given another
 * implementation.
 */
using System.Windows.Forms;

namespace Norlebex.Chinook.Installation.Common.CustomActions.Internal
{
    public interface IMessageBoxFactory
    {
        DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
    }
}
