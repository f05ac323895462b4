/*
 * Distinction completed step offering only a cancel command, unlike the detection one, which also
 * has finish.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard {

	public interface ITestCompletedStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
	}
}
