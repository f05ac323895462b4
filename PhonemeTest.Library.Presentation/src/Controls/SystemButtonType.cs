/*
 * Window caption button kinds: minimize, maximize, restore and close.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public enum SystemButtonType
    {
        Minimize,
        Maximize,
        Restore,
        Close
    }
}
