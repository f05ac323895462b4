using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
	/// <summary>
	/// Step while the sequences are prepared; it has no commands.
	/// </summary>
	public interface IInitializingSequencesStep : IWizardStep<IRecognitionWizard>
	{
	}
}
