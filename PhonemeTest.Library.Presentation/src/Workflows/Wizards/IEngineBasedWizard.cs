/*
 * Exposes the wizard stage info of an engine-based wizard.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IEngineBasedWizard<out TEngineStage> where TEngineStage : struct
    {
        IWizardInfo<TEngineStage> WizardInfo { get; }
    }
}
