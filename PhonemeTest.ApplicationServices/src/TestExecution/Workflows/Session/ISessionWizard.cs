/*
 * Defines the session wizard, which an engine drives over the SessionEngineStage values, together
 * with the enum of those stages. For each of the detection, recognition and distinction tests it
 * exposes commands to start, delete, confirm the delete and show help. It also exposes
 * session-wide results, cancel and quit commands. Per-test overview info objects and availability
 * and completion flags give views the state of each test to bind to.
 */
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public interface ISessionWizard : IEngineBasedWizard<SessionEngineStage>
    {
        // commands

                Command StartDetectionCommand { get; }

                /// <summary>
                /// Paired with ConfirmDeleteDetectionCommand, and recognition and distinction have
                /// the same delete and confirm pair.
                /// </summary>
                Command DeleteDetectionCommand { get; }
                Command ConfirmDeleteDetectionCommand { get; }

                Command ShowDetectionHelpCommand { get; }

                Command StartRecognitionCommand { get; }

                Command DeleteRecognitionCommand { get; }
                Command ConfirmDeleteRecognitionCommand { get; }

                Command ShowRecognitionHelpCommand { get; }

                /// <summary>
                /// Distinction has two start commands, HiFreq and Vowel, and each has its own
                /// finished and availability flags below.
                /// </summary>
                Command StartDistinctionHiFreqCommand { get; }

                Command StartDistinctionVowelCommand { get; }

                        bool IsStartDistinctionVowelCommandVisible { get; }

                Command DeleteDistinctionCommand { get; }
                Command ConfirmDeleteDistinctionCommand { get; }

                Command ShowDistinctionHelpCommand { get; }

                Command ShowResultsViewCommand { get; }

                        Command CancelCommand { get; }

                Command CloseHelpCommand { get; }

                Command ConfirmQuitSessionCommand { get; }

                        bool IsSaveSessionEnabled { get; set; }

        // overview informations
                        IDetectionOverviewInfo DetectionOverviewInfo { get; }

                IRecognitionOverviewInfo RecognitionOverviewInfo { get; }

                IDistinctionOverviewInfo DistinctionOverviewInfo { get; }

                        ITestResultInfo CurrentTestResult { get; }

                bool AreAllDistinctionSequencesFinished { get; }

        bool AreAllDistinctionSequencesHiFreqFinished { get; }

                bool AreAllDistinctionSequencesVowelFinished { get; }

                bool IsNoDistinctionSequenceAvailable { get; }

                bool IsNoDistinctionSequenceHiFreqAvailable { get; }

                bool IsNoDistinctionSequenceVowelAvailable { get; }

                bool IsNoRecognitionSequenceAvailable { get; }

                string SessionNotes { get; set; }

                bool IsDetectionTestExecuted { get; }

    }

        public enum SessionEngineStage {
                /// <summary>
                /// Set explicitly to 0, so DetectionOverview is default(SessionEngineStage) and the
                /// later members count up from it. For example, DeleteDetection is 2 and
                /// QuitSession is 6.
                /// </summary>
                DetectionOverview = 0,

                RecognitionDistinctionOverview,

                DeleteDetection,

        DeleteRecognition,

                DeleteDistinction,

                ResultOverview,

                QuitSession,
    }
}
