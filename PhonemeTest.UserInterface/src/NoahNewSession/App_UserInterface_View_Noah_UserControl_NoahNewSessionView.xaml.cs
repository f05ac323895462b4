/*
 * Code-behind for the new-session user control; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.NoahNewSession
{
    public partial class NoahNewSessionView : UserControl
    {
        public NoahNewSessionView()
        {
            InitializeComponent();
        }

    }
}
