/*
 * One step of a wizard: its major-step index, whether it is major or active, its major step and
 * its wizard.
 */
using System.ComponentModel;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IWizardStep<TWizard> : INotifyPropertyChanged where TWizard : IWizard<TWizard>
    {
        int MajorStepIndex { get; }
        bool IsMajorStep { get; }
        bool IsActive { get; }

        IWizardStep<TWizard> MajorStep { get; }

        TWizard Wizard { get; }
    }
}
