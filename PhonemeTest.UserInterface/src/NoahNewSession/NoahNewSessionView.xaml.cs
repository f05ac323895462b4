/*
 * Builds the view from its XAML and sets the injected view model as the data context for its
 * bindings.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.NoahNewSession
{
    /// <summary>
    /// Interaction logic for NoahNewSessionView.xaml
    /// </summary>
    public partial class NoahNewSessionView : UserControl
    {
        public NoahNewSessionView(NoahNewSessionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
