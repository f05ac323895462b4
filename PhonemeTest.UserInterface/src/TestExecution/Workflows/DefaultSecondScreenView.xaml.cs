using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    /// <summary>
    /// Interaction logic for DefaultSecondScreenView.xaml: the second-screen content while no test
    /// is running.
    /// </summary>
    public partial class DefaultSecondScreenView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public DefaultSecondScreenView()
        {
            InitializeComponent();
        }
    }
}
