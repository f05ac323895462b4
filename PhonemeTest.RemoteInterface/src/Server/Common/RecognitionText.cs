namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    /// <summary>
    /// Texts fot the recognition workflow.
    /// </summary>
    public class RecognitionText : IRecognitionText
    {
        /// <summary>
        /// Text of the repeat button.
        /// </summary>
        public string RepeatButton { get; set; }

        /// <summary>
        /// Text of the start training button.
        /// </summary>
        public string StartTrainingButton { get; set; }

        /// <summary>
        /// Text of the start test button.
        /// </summary>
        public string StartTestButton { get; set; }

        /// <summary>
        /// Text of the start test help.
        /// </summary>
        public string StartTestHelp { get; set; }

        /// <summary>
        /// Text of the training mode.
        /// </summary>
        public string TrainingMode { get; set; }

        /// <summary>
        /// Text of the sound playing information.
        /// </summary>
        public string SoundPlaying { get; set; }

        /// <summary>
        /// Text of the user answer required.
        /// </summary>
        public string UserAnswerRequired { get; set; }

        /// <summary>
        /// Text of the user answer correct.
        /// </summary>
        public string UserAnswerCorrect { get; set; }

        /// <summary>
        /// Text which indicates that the user answer was wrong.
        /// </summary>
        public string UserAnswerWrong { get; set; }

        /// <summary>
        /// Text which indicates that the test is completed.
        /// </summary>
        public string TestCompleted { get; set; }

        /// <summary>
        /// Text which indicates that the test is aborting.
        /// </summary>
        public string TestAborting { get; set; }

        /// <summary>
        /// Text which indicates that the test is running.
        /// </summary>
        public string TestRunningHelp { get; set; }

        /// <summary>
        /// Text which indicates that the user see a helps for to abort the test.
        /// </summary>
        public string TestAbortingHelp { get; set; }

        /// <summary>
        /// Text which indicates that the user see a help when the test is completed.
        /// </summary>
        public string TestCompletedHelp { get; set; }

        /// <summary>
        /// Text of the title of the test introduction.
        /// </summary>
        public string TestIntroductionTitle { get; set; }

        /// <summary>
        /// Text of the first line of the introduction.
        /// </summary>
        public string TestIntroduction1 { get; set; }

        /// <summary>
        /// Text of the second line of the introduction.
        /// </summary>
        public string TestIntroduction2 { get; set; }

        /// <summary>
        /// Text of the third line of the introduction.
        /// </summary>
        public string TestIntroduction3 { get; set; }

        /// <summary>
        /// Text of the fourth line of the introduction.
        /// </summary>
        public string TestIntroduction4 { get; set; }

        /// <summary>
        /// Text of the entering to the remote test.
        /// </summary>
        public string HandOverControl { get; set; }
    }

}
