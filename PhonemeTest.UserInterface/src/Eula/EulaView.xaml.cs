/*
 * Shows the licence agreement, binding it to the given view model after the XAML components load.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Eula
{
    public partial class EulaView : UserControl
    {
        public EulaView(EulaViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
