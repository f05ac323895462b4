/*
 * Exposes an engine's current stage and an event signalling when it changes.
 */
using System;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows
{
    public interface IWorkflowEngine<TEngineStage>
    {
        event EventHandler CurrentStageChanged;
        TEngineStage CurrentStage { get; }
    }
}
