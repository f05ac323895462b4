using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestSelection.Wizard
{
	/// <summary>
	/// Step after the tests have been selected.
	/// </summary>
	public interface ISetupCompletedStep : IWizardStep<ITestSelectionWizard>
	{
	}
}
