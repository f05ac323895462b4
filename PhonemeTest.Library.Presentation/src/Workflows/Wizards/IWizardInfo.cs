/*
 * Read-only wizard progress: current stage, its major stage, all major stages, and flags telling
 * whether the current stage is major or minor.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IWizardInfo<out TEngineStage> : INotifyPropertyChanged where TEngineStage : struct
    {
        TEngineStage CurrentStage { get; }
        TEngineStage CurrentMajorStage { get; }

        IEnumerable<TEngineStage> MajorStages { get; }
        bool IsMajorStage { get; }
        bool IsMinorStage { get; }
    }
}
