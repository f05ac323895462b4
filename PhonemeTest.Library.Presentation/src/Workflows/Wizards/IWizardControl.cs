/*
 * Wizard contract that also exposes a workflow engine with struct stages and can be told to switch
 * to a given step.
 */
using System.ComponentModel;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IWizardControl<TWizard, TEngine, TEngineStage> : IWizard<TWizard>, INotifyPropertyChanged
        where TWizard : class, IWizard<TWizard>
        where TEngine : class, IWorkflowEngine<TEngineStage>
        where TEngineStage : struct
    {
        void ChangeToStep(IWizardStep<TWizard> wizardStep);
        TEngine Engine { get; }
    }
}
