/*
 * Distinction wizard step with ContinueCommand and CancelCommand, raising property changes like
 * the other steps.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard {

	public interface INextSequenceStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand ContinueCommand { get; }
		ICommand CancelCommand { get; }
	}
}
