/*
 * The concrete IRecognitionText returned by GetRecognitionText. Every member is an auto-property
 * with no initializer, so any text a caller never assigns stays null and reaches consumers as
 * null.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class RecognitionText : IRecognitionText
    {
        public string RepeatButton { get; set; }
        public string StartTrainingButton { get; set; }
        public string StartTestButton { get; set; }
        public string StartTestHelp { get; set; }
        public string SoundPlaying { get; set; }
        public string UserAnswerRequired { get; set; }
        public string UserAnswerCorrect { get; set; }
        public string UserAnswerWrong { get; set; }
        public string TrainingMode { get; set; }
        public string TestCompleted { get; set; }
        public string TestAborting { get; set; }
        public string TestRunningHelp { get; set; }
        public string TestAbortingHelp { get; set; }
        public string TestCompletedHelp { get; set; }
        public string TestIntroductionTitle { get; set; }
        public string TestIntroduction1 { get; set; }
        public string TestIntroduction2 { get; set; }
        public string TestIntroduction3 { get; set; }
        /// <summary>
        /// Has no counterpart in IDistinctionText, so copying from a distinction text by matching
        /// member names leaves this one unset.
        /// </summary>
        public string TestIntroduction4 { get; set; }
        public string HandOverControl { get; set; }
    }
}
