/*
 * Maps the message icon type to the matching Windows Forms icon.
 */
using System.Windows.Forms;

namespace Norlebex.Installation.Actions.Common
{
    public static class MessageIconTypeExtensions
    {
        public static MessageBoxIcon ToMessageBoxIcon(this MessageIconType iconType)
        {
            switch (iconType)
            {
                case MessageIconType.Warning:
                    return MessageBoxIcon.Warning;
                case MessageIconType.Information:
                    return MessageBoxIcon.Information;
                case MessageIconType.Error:
                    return MessageBoxIcon.Error;
                // None and any undefined numeric value map to no icon, so an out-of-range cast
                // never throws here.
                default:
                    return MessageBoxIcon.None;
            }
        }
    }
}
