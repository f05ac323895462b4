/*
 * Declares the contract for a distinction wizard step that offers four commands and the current
 * sequence info for binding. It is typed to IDistinctionWizard through IWizardStep.
 */
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
    public interface ITrainingRunningStep : IWizardStep<IDistinctionWizard>
    {
                                        ICommand CancelCommand { get; }

                ICommand SwitchToTestCommand { get; }

                ICommand IncreaseSpeedCommand { get; }

                ICommand DecreaseSpeedCommand { get; }

        IDistinctionSequenceInfo SequenceInfo { get; }
    }
}
