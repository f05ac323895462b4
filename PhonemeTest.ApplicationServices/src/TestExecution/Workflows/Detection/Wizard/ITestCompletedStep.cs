/*
 * Detection completed step offering cancel and finish commands, with property change notification.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface ITestCompletedStep : IWizardStep<IDetectionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
		ICommand FinishCommand { get; }
	}
}
