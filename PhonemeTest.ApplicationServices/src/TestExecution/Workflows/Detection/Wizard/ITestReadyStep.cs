/*
 * Detection ready step: besides cancel and finish, it carries the StartTestCommand.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface ITestReadyStep : IWizardStep<IDetectionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
		ICommand StartTestCommand { get; }
		ICommand FinishCommand { get; }
	}
}
