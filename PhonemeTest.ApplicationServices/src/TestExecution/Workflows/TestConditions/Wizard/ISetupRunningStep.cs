/*
 * Test-conditions wizard step exposing cancel and finish commands. A test-selection
 * ISetupRunningStep with the same members exists separately.
 */
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestConditions.Wizard
{
    public interface ISetupRunningStep : IWizardStep<ITestConditionsWizard>
    {
                ICommand CancelCommand { get; }

                ICommand FinishCommand { get; }
    }
}
