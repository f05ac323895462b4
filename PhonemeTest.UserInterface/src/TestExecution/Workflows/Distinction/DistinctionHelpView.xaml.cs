/*
 * Code-behind for the distinction help view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Distinction
{
    /// <summary>
    /// Interaction logic for DistinctionHelpView.xaml
    /// </summary>
    public partial class DistinctionHelpView : UserControl
    {
        public DistinctionHelpView()
        {
            InitializeComponent();
        }
    }
}
