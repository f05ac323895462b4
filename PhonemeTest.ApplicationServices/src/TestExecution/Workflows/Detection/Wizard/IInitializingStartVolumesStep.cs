using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	/// <summary>
	/// Step while the start volumes are determined; it has no commands.
	/// </summary>
	public interface IInitializingStartVolumesStep : IWizardStep<IDetectionWizard>
	{
	}
}
