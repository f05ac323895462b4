/*
 * Code-behind for the distinction delete-results view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Distinction
{
    /// <summary>
    /// Interaction logic for DistinctionDeleteResultsView.xaml
    /// </summary>
    public partial class DistinctionDeleteResultsView : UserControl
    {
        public DistinctionDeleteResultsView()
        {
            InitializeComponent();
        }
    }
}
