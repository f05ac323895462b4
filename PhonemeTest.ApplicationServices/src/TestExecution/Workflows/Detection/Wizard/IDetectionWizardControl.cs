using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	/// <summary>
	/// The wizard as its steps and its engine see it: the wizard together with its engine.
	/// </summary>
	public interface IDetectionWizardControl : IWizardControl<IDetectionWizard, IDetectionWorkflowEngine, DetectionEngineStage>, IDetectionWizard
	{
	}
}
