using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
	/// <summary>
	/// Step after the configuration has been edited; it has no commands.
	/// </summary>
	public interface IConfigurationCompletedStep : IWizardStep<IEditConfigurationWizard>
	{
	}
}
