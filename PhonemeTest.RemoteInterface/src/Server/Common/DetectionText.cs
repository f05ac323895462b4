/*
 * Translated strings the browser shows during a detection test, filled by
 * DetectionStateDispatchHelper.ConvertToDetectionText. They are grouped into start controls,
 * status messages, help lines, introduction and hand-over text.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class DetectionText : IDetectionText
    {
        public string StartTestButton { get; set; }
        public string StartTestHelp { get; set; }

        public string SoundPlaying { get; set; }
        public string UserAnswerRequired { get; set; }
        public string MuteAnsweredYes { get; set; }
        public string ProfessionalTestRunning { get; set; }
        public string TestCompleted { get; set; }
        public string TestAborting { get; set; }

        /// <summary>
        /// TestRunningHelp and TestAbortingHelp each hold two translations joined by a space.
        /// </summary>
        public string TestRunningHelp { get; set; }
        public string TestMuteHelp { get; set; }
        public string TestAbortingHelp { get; set; }
        public string TestCompletedHelp { get; set; }

        public string TestIntroductionTitle { get; set; }
        public string TestIntroduction1 { get; set; }
        public string TestIntroduction2 { get; set; }
        public string TestIntroduction3 { get; set; }

        public string HandOverControl { get; set; }
    }
}
