/*
 * Extends the shared sequence-controller contract with detection operations: building info objects
 * for a detection and for single phonemes, selecting and playing one stimulus, recording yes/no
 * reactions, and exposing counters, progress-bar bounds and timing settings. Changes to the
 * current sequence and to the reaction result each have their own event.
 */
using System;
using System.Collections.ObjectModel;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution {
    public interface IDetectionSequenceControllerService : ISequenceController
    {
        IDetectionSequenceInfo CreateDetectionSequenceInfo(IDetection detection);

        void SelectStimulus(IPhoneme phoneme);
        void StartPlayingSelectedStimulus();

        IDetectionPhonemeInfo CreateDetectionPhonemeInfo(IPhoneme phoneme);

        /// <summary>
        /// Settable, and paired with the CurrentSequenceChanged event below.
        /// </summary>
        IDetectionSequence CurrentSequence { get; set; }

        Boolean IsSequenceRunning { get; }

        event EventHandler CurrentSequenceChanged;

        /// <summary>
        /// A single Boolean carries the answer, so a detection reaction is only yes or no; the
        /// evaluated result is read from CurrentUserReactionResult.
        /// </summary>
        void ReportUserReaction(Boolean isDetected);
        DetectionUserReactionResult CurrentUserReactionResult { get; }
        event EventHandler CurrentUserReactionResultChanged;

        Int32 NumberOfPresentations { get; }
        Int32 NumberOfPresentationsAllowed { get; set; }

        /// <summary>
        /// Both bounds are observable collections, so bound views see entries that are added or
        /// removed.
        /// </summary>
        ObservableCollection<Int32> ProgressBarMinimum { get; }
        ObservableCollection<Int32> ProgressBarMaximum { get; }

        Int32 StimulusCounter { get; }

        void Replay();

        void StartSequence(IDetectionSequence sequence);
        void FinishSequence();

        event EventHandler MuteAnsweredWithYes;

        /// <summary>
        /// Delays are Int64, while counts are Int32.
        /// </summary>
        Int64 PhonemeToPhonemeDelay { get; set; }
        Int64 AnswerToNextOutputDelay { get; set;}
        Int32 NumberOfPhonemesPerStimulus { get; set; }
        Int32 NumberOfPhonemesPerStimulusPlayed { get; }
    }
}
