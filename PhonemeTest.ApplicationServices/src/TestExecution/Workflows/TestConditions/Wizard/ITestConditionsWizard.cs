/*
 * Defines the test conditions wizard as initializing, running and completed setup steps. It also
 * exposes, read-only, the ITestConditions it works on.
 */
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestConditions.Wizard
{
    public interface ITestConditionsWizard : IWizard<ITestConditionsWizard>
    {
                        IInitializingSetupStep InitializingSetupStep { get; }

                ISetupRunningStep SetupRunningStep { get; }

                ISetupCompletedStep SetupCompletedStep { get; }

                        ITestConditions TestConditions { get; }
    }
}
