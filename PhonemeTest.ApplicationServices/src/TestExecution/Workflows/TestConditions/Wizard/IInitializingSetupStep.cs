using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestConditions.Wizard
{
	/// <summary>
	/// Step while the test conditions wizard is set up.
	/// </summary>
	public interface IInitializingSetupStep : IWizardStep<ITestConditionsWizard>
	{
	}
}
