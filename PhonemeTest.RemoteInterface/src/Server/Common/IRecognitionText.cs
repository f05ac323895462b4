/*
 * Declares settable display strings for a recognition test screen. It has the same member names as
 * IDistinctionText plus TestIntroduction4. IRecognitionStateDispatchHelper.GetRecognitionText
 * returns the concrete RecognitionText for this contract.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public interface IRecognitionText
    {
        string RepeatButton { get; set; }
        string StartTrainingButton { get; set; }
        string StartTestButton { get; set; }
        string StartTestHelp { get; set; }
        string SoundPlaying { get; set; }
        string UserAnswerRequired { get; set; }
        string UserAnswerCorrect { get; set; }
        string UserAnswerWrong { get; set; }
        string TrainingMode { get; set; }
        string TestCompleted { get; set; }
        string TestAborting { get; set; }
        string TestRunningHelp { get; set; }
        string TestAbortingHelp { get; set; }
        string TestCompletedHelp { get; set; }
        string TestIntroductionTitle { get; set; }
        string TestIntroduction1 { get; set; }
        string TestIntroduction2 { get; set; }
        string TestIntroduction3 { get; set; }
        /// <summary>
        /// This fourth introduction paragraph exists only in this contract.
        /// </summary>
        string TestIntroduction4 { get; set; }
        string HandOverControl { get; set; }
    }
}
