/*
 * Defines the recognition test wizard as nine steps covering sequence initialization, training and
 * test. It also holds the shared state and commands that those steps and the views bind to. This
 * state includes the current sequence info, the stimulus counters and completion flags, the list
 * of presented items, and the per-logatome offsets. It also covers the view toggles for the
 * instructor and input-data expanders and for a second screen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface IRecognitionWizard : IWizard<IRecognitionWizard>
    {
                IRecognitionSequenceInfo SequenceInfo { get; }

        #region Steps
                        IInitializingSequencesStep InitializingSequencesStep { get; }

                ISequencesReadyStep SequencesReadyStep { get; }

                ITrainingReadyStep TrainingReadyStep { get; }

                ITrainingRunningStep TrainingRunningStep { get; }

                ITrainingCompletedStep TrainingCompletedStep { get; }

                ITestReadyStep TestReadyStep { get; }

                ITestRunningStep TestRunningStep { get; }

                ITestAbortingStep TestAbortingStep { get; }

                ITestCompletedStep TestCompletedStep { get; }
        #endregion Steps

        bool IsNoTestAvailable { get; }

        bool IsTestCompleted { get; }

                        bool IsExact { get; }

                        int NumberOfStimuli { get; }

                int StimulusCounter { get; }

                bool IsShortTestCompleted { get; }

                /// <summary>
                /// Nullable, so it can report no value as well as correct or incorrect.
                /// </summary>
                bool? IsActualUserReactionCorrect { get; }

                bool ShowFeedbackInTrainingMode { get; }

        ListCollectionView<IPresentedRecognitionItem> PresentedItems { get; }

        /// <summary>
        /// Maps a LogatomeType to an int offset. Reading a type that has no entry through the
        /// Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        Dictionary<LogatomeType,int> SplOffsets { get; }

        ObservableCollection<IRecognitionLogatomeInfo> TestLogatomes { get; }

        ICommand SetNotUnderstoodCommand { get; }

        ICommand ReplayLogatomeCommand { get; }

        ICommand<LogatomeType> SelectLogatomeCommand { get; }

        /// <summary>
        /// Unlike the plain speed commands on the training step, these are typed by
        /// IRecognitionSequenceInfo.
        /// </summary>
        ICommand<IRecognitionSequenceInfo> IncreaseSpeedCommand { get; }

        ICommand<IRecognitionSequenceInfo> DecreaseSpeedCommand { get; }

        /// <summary>
        /// Exposed as the concrete Command type rather than as ICommand, and SwitchToTestCommand is
        /// exposed the same way.
        /// </summary>
        Command CancelCommand { get; }

        Command SwitchToTestCommand { get; }

                        RecognitionButtonType PressedButtonType { get; set; }

                        bool IsInstructorExpanderOpen { get; set; }

                        bool IsInputDataExpanderOpen { get; set; }

                ICommand ToggleInputDataExpanderCommand { get; }

        #region visualization
                string ActualDelay { get; }

                        bool HasSecondScreen { get; }

                int SecondScreenTabletPortNumber { get; }

        #endregion visualization
    }
}
