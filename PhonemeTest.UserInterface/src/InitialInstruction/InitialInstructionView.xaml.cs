/*
 * Builds the view from its XAML and sets the injected view model as the data context for its
 * bindings.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.InitialInstruction
{
    /// <summary>
    /// Interaction logic for InitialInstructionView.xaml
    /// </summary>
    public partial class InitialInstructionView : UserControl
    {
        public InitialInstructionView(InitialInstructionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
