/*
 * Test-selection wizard step exposing cancel and finish commands, with the same members as the
 * test-conditions ISetupRunningStep.
 */
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestSelection.Wizard
{
    public interface ISetupRunningStep : IWizardStep<ITestSelectionWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand FinishCommand { get; }
    }
}
