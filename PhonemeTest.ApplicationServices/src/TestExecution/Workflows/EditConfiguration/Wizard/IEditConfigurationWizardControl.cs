using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
	/// <summary>
	/// The wizard as its steps and its engine see it: the wizard together with its engine.
	/// </summary>
	public interface IEditConfigurationWizardControl : IWizardControl<IEditConfigurationWizard, IEditConfigurationWorkflowEngine, EditConfigurationEngineStage>, IEditConfigurationWizard
	{
	}
}
