/*
 * Holds the display strings for the detection test that DetectionStateController returns from
 * api/DetectionState/getText. They cover start prompts, status messages, help texts for the
 * running, mute, aborting and completed states, introduction lines, and a hand-over prompt.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public interface IDetectionText
    {
        string StartTestButton { get; set; }
        string StartTestHelp { get; set; }
        string SoundPlaying { get; set; }
        string UserAnswerRequired { get; set; }
        string MuteAnsweredYes { get; set; }
        string ProfessionalTestRunning { get; set; }
        string TestCompleted { get; set; }

        string TestAborting { get; set; }
        string TestRunningHelp { get; set; }
        string TestMuteHelp { get; set; }
        string TestAbortingHelp { get; set; }
        string TestCompletedHelp { get; set; }

        string TestIntroductionTitle { get; set; }
        string TestIntroduction1 { get; set; }
        string TestIntroduction2 { get; set; }
        string TestIntroduction3 { get; set; }

        string HandOverControl { get; set; }

    }
}
