/*
 * Describes the detection-test state returned at api/DetectionState/getData, together with the
 * five info kinds a detection test can report.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System.Collections.Generic;

    public interface IDetectionData
    {
        int Progress { get; set; }
        bool IsRepeatEnabled { get; set; }
        IEnumerable<IDetectionItem> Items { get; set; }
        bool IsSequenceRunning { get; }
        string InfoType { get; set; }
    }

    public enum DetectionTestInfoType
    {
        UserAnswerRequired,
        SoundPlaying,
        CorrectAnswer,
        WrongAnswer,
        EmptyInfo
    }
}
