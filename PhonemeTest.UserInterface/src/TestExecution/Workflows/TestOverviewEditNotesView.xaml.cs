using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    /// <summary>
    /// Interaction logic for TestOverviewEditNotesView.xaml
    /// </summary>
    public partial class TestOverviewEditNotesView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the views controller sets the data context.
        /// </summary>
        public TestOverviewEditNotesView()
        {
            InitializeComponent();
        }
    }
}
