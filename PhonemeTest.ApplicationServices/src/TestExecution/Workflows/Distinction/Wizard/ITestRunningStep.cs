/*
 * Distinction running step exposing a cancel command and the sequence info of the run.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard {
	public interface ITestRunningStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }

		IDistinctionSequenceInfo DistinctionSequenceInfo { get; }
	}
}
