/*
 * Shows the empty view, binding it to the given view model after the XAML components load.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Empty
{
    public partial class EmptyView : UserControl
    {
        public EmptyView(EmptyViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
