/*
 * Code-behind that loads the control's markup and binds it to the supplied test conditions view
 * model.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestConditions
{
    public partial class TestConditionsView : UserControl
    {
        public TestConditionsView(TestConditionsViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
