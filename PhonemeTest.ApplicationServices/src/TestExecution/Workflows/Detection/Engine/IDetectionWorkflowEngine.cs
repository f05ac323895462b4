using Norlebex.PhonemeTest.Domain.Execution;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using System;
using Norlebex.PhonemeTest.Domain.Execution.Detection;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine
{
    /// <summary>
    /// Main logic handler of the detection workflow.
    /// </summary>
    public interface IDetectionWorkflowEngine : IWorkflowEngine<DetectionEngineStage>
    {
        /// <summary>
        /// Gets the current detection.
        /// </summary>
        IDetection Detection { get; }

        /// <summary>
        /// Provides descriptive information about running sequence. 
        /// </summary>
        IDetectionSequenceInfo SequenceInfo { get; }

        /// <summary>
        /// Finishes the workflow using professional test result.
        /// </summary>
        void Finish();

        /// <summary>
        /// Sets the mode of the workflow as started in the test-you mode.
        /// </summary>
        bool StartInSelfTestMode { get; set; }

        /// <summary>
        /// Cancels currently running sequence.
        /// </summary>
        void Cancel();

        /// <summary>
        /// If full sweep is answered yes, this mutes the sound call and do not allow to turn the sound back on.
        /// </summary>
        void MuteAnsweredYes();

        /// <summary>
        /// Starts default test.
        /// </summary>
        void StartTest();

        /// <summary>
        /// Finishes currently running sequence.
        /// </summary>
        void FinishSequence();

        /// <summary>
        /// Gets whether the professional test mode is running.
        /// </summary>
        bool IsInProfessionalTestMode { get; }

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
