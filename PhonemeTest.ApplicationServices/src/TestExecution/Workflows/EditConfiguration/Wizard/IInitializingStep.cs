using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
	/// <summary>
	/// Step while the configuration is loaded; it has no commands.
	/// </summary>
	public interface IInitializingStep : IWizardStep<IEditConfigurationWizard>
	{
	}
}
