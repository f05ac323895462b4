using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestConditions.Wizard
{
	/// <summary>
	/// Step after the test conditions have been edited.
	/// </summary>
	public interface ISetupCompletedStep : IWizardStep<ITestConditionsWizard>
	{
	}
}
