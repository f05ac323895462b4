using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine
{
    /// <summary>
    /// Main logic handler of the recognition workflow.
    /// </summary>
    public interface IRecognitionWorkflowEngine : IWorkflowEngine<RecognitionEngineStage>
    {
        /// <summary>
        /// Gets the current recognition.
        /// </summary>
        IRecognition Recognition { get; }

        /// <summary>
        /// Descriptive information about the running recognition sequence. It is read-only here;
        /// the engine supplies it, matching SequenceInfo on the detection and distinction engines.
        /// </summary>
        IRecognitionSequenceInfo SequenceInfo { get; }

        /// <summary>
        /// Cancels currently running sequence.
        /// </summary>
        void Cancel();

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
        /// Gets the value that is true if the training mode was selected at the beginning of the recognition workflow.
        /// </summary>
        bool StartInTrainingMode { get; set; }

        /// <summary>
        /// Gets the value that is true if the workflow is in the training running stage.
        /// </summary>
        bool IsInTrainingMode { get; }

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
