using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
	/// <summary>
	/// The wizard as its steps and its engine see it: the wizard together with its engine.
	/// </summary>
	public interface IDistinctionWizardControl : IWizardControl<IDistinctionWizard, IDistinctionWorkflowEngine, DistinctionEngineStage>, IDistinctionWizard
	{
	}
}
