/*
 * Extends the shared sequence-controller contract for recognition runs. It mirrors the detection
 * controller, but adds a training flag chosen at start, a volume offset and logatome counts.
 * Answers are reported as a nullable logatome type, and replay, start and finish are explicit
 * calls.
 */
using System;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution {
    public interface IRecognitionSequenceControllerService : ISequenceController
    {
        IRecognitionSequenceInfo CreateRecognitionSequenceInfo(IRecognition recognition);

        IRecognitionSequence CurrentSequence { get; set; }

        Boolean IsTraining { get; }
        Boolean IsTrainingWithFeedback { get; }

        Boolean IsSequenceRunning { get; }

        event EventHandler CurrentSequenceChanged;

        /// <summary>
        /// The parameter is nullable, so a reaction can be reported without a logatome type.
        /// </summary>
        void ReportUserReaction(LogatomeType? logatomeType);
        RecognitionUserReactionResult CurrentUserReactionResult { get; }
        event EventHandler CurrentUserReactionResultChanged;

        Int32 NumberOfPresentations { get; }
        Int32 NumberOfPresentationsAllowed { get; set; }

        Int32 NumberOfStimuli { get; }
        Int32 StimulusCounter { get; }

        void Replay();

        Int64 LogatomeToLogatomeDelay { get; set; }
        Int64 AnswerToNextOutputDelay { get; set; }
        Int32 VolumeLevelOffset { get; set; }
        Int32 NumberOfLogatomesPerStimulus { get; set; }
        Int32 NumberOfLogatomesPerStimulusPlayed { get;}

        /// <summary>
        /// Unlike the detection controller, the caller picks training mode when starting.
        /// </summary>
        void StartSequence(IRecognitionSequence sequence, Boolean isTraining);
        void FinishSequence();
    }
}
