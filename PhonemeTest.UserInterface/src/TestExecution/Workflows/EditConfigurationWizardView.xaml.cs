/*
 * Hosts the edit-configuration wizard; the second constructor runs the XAML setup first, then sets
 * the wizard as DataContext so that the markup's bindings resolve against it.
 */
using System.Windows.Controls;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
	/// <summary>
	/// Interaction logic for EditConfigurationWizardView.xaml
	/// </summary>
	public partial class EditConfigurationWizardView : UserControl
	{
		public EditConfigurationWizardView()
		{
			InitializeComponent();
		}

		public EditConfigurationWizardView(IEditConfigurationWizard wizard) : this()
		{
			DataContext = wizard;
		}
	}
}
