/*
 * Translated strings the browser shows during a distinction test, grouped as buttons, status
 * messages, help lines, introduction and hand-over text. Compared with DetectionText, it adds
 * labels for repeat and training, training-mode and correct or wrong answer messages, and has no
 * mute or professional-test texts.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class DistinctionText : IDistinctionText
    {
        public string RepeatButton { get; set; }
        public string StartTrainingButton { get; set; }
        public string StartTestButton { get; set; }
        public string StartTestHelp { get; set; }

        public string TrainingMode { get; set; }
        public string SoundPlaying { get; set; }
        public string UserAnswerRequired { get; set; }
        public string UserAnswerCorrect { get; set; }
        public string UserAnswerWrong { get; set; }
        public string TestCompleted { get; set; }
        public string TestAborting { get; set; }

        public string TestRunningHelp { get; set; }
        public string TestAbortingHelp { get; set; }
        public string TestCompletedHelp { get; set; }

        public string TestIntroductionTitle { get; set; }
        public string TestIntroduction1 { get; set; }
        public string TestIntroduction2 { get; set; }
        public string TestIntroduction3 { get; set; }

        public string HandOverControl { get; set; }
    }
}
