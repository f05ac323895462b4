using Norlebex.PhonemeTest.Domain.Execution;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using System;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine
{
    /// <summary>
    /// Main logic handler of the distinction workflow.
    /// </summary>
    public interface IDistinctionWorkflowEngine : IWorkflowEngine<DistinctionEngineStage>
    {
        /// <summary>
        /// Gets the current distinction.
        /// </summary>
        IDistinction Distinction { get; }

        /// <summary>
        /// Provides descriptive information about running sequence. 
        /// </summary>
        IDistinctionSequenceInfo SequenceInfo { get; }

        /// <summary>
        /// Cancels currently running sequence.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Continues execution after exiting from training mode to start with a real test run.
        /// </summary>
        void Continue();

        /// <summary>
        /// Finishes the workflow.
        /// </summary>
        void Finish();

        /// <summary>
        /// Set mode to <see cref="IsInTrainingMode"/> true and runs rest of the workflow in the training mode.
        /// </summary>
        void StartTraining();

        /// <summary>
        /// Starts in the test mode.
        /// </summary>
        void StartTest();

        /// <summary>
        /// Finishes currently running sequence.
        /// </summary>
        void FinishSequence();

        /// <summary>
        /// Switching the engine to test ready mode.
        /// </summary>
        void SwitchToTestReady();

        /// <summary>
        /// Gets the value that is true if the training mode was selected at the beginning of the distinction workflow.
        /// </summary>
        bool StartInTrainingMode { get; set; }

        /// <summary>
        /// Gets the value that is true if the workflow is in the training running stage.
        /// </summary>
        bool IsInTrainingMode { get; }

        /// <summary>
        /// gets the bool value stating if the workflow is running a high frequency distinction
        /// its values is set if the selected sequenceTemplate is a high frequency sequence
        /// essentially if the selected stimuli is set to high Frequency
        /// </summary>
        bool IsHighFreqSequence { get; set; }

        /// <summary>
        /// Increases speed of test.
        /// </summary>
        void IncreaseSpeed();

        /// <summary>
        /// Decreases speed of test.
        /// </summary>
        void DecreaseSpeed();

        /// <summary>
        /// This event raises after sequence was stopped either by cancel or during finishing of the sequence.
        /// </summary>
        event EventHandler SequenceStopped;
    }
}
