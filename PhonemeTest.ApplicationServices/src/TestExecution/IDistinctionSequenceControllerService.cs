/*
 * Extends the shared sequence-controller contract for distinction runs, where items are played in
 * blocks. A sequence is started from a list of distinction items together with training and
 * first-sequence flags. Block start and finish are announced by events, and a block can be
 * repeated, paused and resumed. Answers arrive as a button type, and the evaluated result has its
 * own change event. Counters, delays, block sizes and a difficulty level are exposed as
 * properties, several of them settable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution {

    public interface IDistinctionSequenceControllerService : ISequenceController{
        IDistinctionSequenceInfo CreateDistinctionSequenceInfo(IDistinctionSequence distinctionSequence);

        /// <summary>
        /// Unlike the detection and recognition controllers, this has no setter, so through this
        /// interface the items are supplied by StartSequence.
        /// </summary>
        IEnumerable<IDistinctionItem> CurrentSequence { get; }

        event EventHandler CurrentSequenceChanged;

        Boolean IsTraining { get; }
        Boolean IsTrainingWithFeedback { get; }

        Boolean IsSequenceRunning { get; }

        event EventHandler PlayingBlockStarted;
        event EventHandler PlayingBlockFinished;

        /// <summary>
        /// The answer is a DistinctionButtonType, not a Boolean as in detection.
        /// </summary>
        void ReportUserReaction(DistinctionButtonType itemType);
        void RepeatBlock();

        DistinctionUserReactionResult CurrentUserReactionResult { get; }
        event EventHandler CurrentUserReactionResultChanged;

        Int32 VolumeLevelOffset { get; set; }
        Int64 OutputToNextOutputDelay { get; set; }
        Int64 AnswerToNextOutputDelay { get; set; }
        Int32 NumberOfStimuliPerBlock { get; set; }
        Int32 NumberOfStimuliPlayedInBlock { get; set; }
        Int32 NumberOfCorrectAnswersForFastAbort { get; set; }
        Int32 NumberOfPresentations { get; }
        Int32 NumberOfPresentationsAllowed { get; set; }
        Int32 DifficultyLevel { get; set; }

        /// <summary>
        /// isTraining is passed on each start; IsTraining is the read side of that choice.
        /// </summary>
        void StartSequence(IEnumerable<IDistinctionItem> sequence, Boolean isTraining, Boolean isFirstSequence);

        Int32 NumberOfTrainingBlocks { get; }
        Int32 NumberOfTestBlocks { get; }
        ObservableCollection<Int32> ProgressBarMinimum { get; }
        ObservableCollection<Int32> ProgressBarMaximum { get; }
        Int32 BlocksCounter { get; }
        void PauseSequence();
        void ResumeSequence();
    }
}
