using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
	/// <summary>
	/// The wizard as its steps and its engine see it: the wizard together with its engine.
	/// </summary>
	public interface IRecognitionWizardControl : IWizardControl<IRecognitionWizard, IRecognitionWorkflowEngine, RecognitionEngineStage>, IRecognitionWizard
	{
	}
}
