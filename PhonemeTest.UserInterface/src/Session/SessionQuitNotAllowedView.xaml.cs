/*
 * Code-behind that loads the control's markup and binds it to the view model supplied through the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Session
{
    public partial class SessionQuitNotAllowedView : UserControl
    {
        public SessionQuitNotAllowedView(SessionQuitNotAllowedViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
