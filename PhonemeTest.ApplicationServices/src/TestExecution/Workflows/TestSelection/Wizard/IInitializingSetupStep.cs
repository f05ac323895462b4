using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestSelection.Wizard
{
	/// <summary>
	/// Step while the test selection wizard is set up.
	/// </summary>
	public interface IInitializingSetupStep : IWizardStep<ITestSelectionWizard>
	{
	}
}
