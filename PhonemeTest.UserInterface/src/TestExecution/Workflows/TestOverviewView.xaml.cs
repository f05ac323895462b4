/*
 * Code-behind for a view whose bindings resolve against the session wizard; Initialize only
 * assigns it as DataContext, so nothing is bound until that call.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;

#endregion

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    /// <summary>
    /// Interaction logic for TestOverviewView.xaml.
    /// </summary>
    public partial class TestOverviewView : UserControl
    {
        public TestOverviewView()
        {
            InitializeComponent();
        }

        public void Initialize(ISessionWizard sessionWizard)
        {
            DataContext = sessionWizard;
        }
    }
}
