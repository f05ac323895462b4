using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    /// <summary>
    /// Interaction logic for TestOverviewQuitSessionView.xaml
    /// </summary>
    public partial class TestOverviewQuitSessionView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the views controller sets the data context.
        /// </summary>
        public TestOverviewQuitSessionView()
        {
            InitializeComponent();
        }
    }
}
