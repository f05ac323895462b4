/*
 * Declares settable display strings for a distinction test screen: button captions, status
 * messages for playback and answers, help texts for running, aborting and completed tests, and
 * introduction paragraphs. It holds no logic, so an implementation keeps whatever strings callers
 * assign.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public interface IDistinctionText
    {
        string RepeatButton { get; set; }
        string StartTrainingButton { get; set; }
        string StartTestButton { get; set; }
        string StartTestHelp { get; set; }
        string TrainingMode { get; set; }
        string SoundPlaying { get; set; }
        string UserAnswerRequired { get; set; }
        string UserAnswerCorrect { get; set; }
        string UserAnswerWrong { get; set; }
        string TestCompleted { get; set; }
        string TestAborting { get; set; }
        string TestRunningHelp { get; set; }
        string TestAbortingHelp { get; set; }
        string TestCompletedHelp { get; set; }
        string TestIntroductionTitle { get; set; }
        string TestIntroduction1 { get; set; }
        string TestIntroduction2 { get; set; }
        /// <summary>
        /// The introduction stops at three paragraphs here, while IRecognitionText also has
        /// TestIntroduction4.
        /// </summary>
        string TestIntroduction3 { get; set; }
        string HandOverControl { get; set; }
    }
}
