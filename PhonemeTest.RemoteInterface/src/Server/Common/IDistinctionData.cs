/*
 * Describes the distinction-test state returned by api/DistinctionState/getData. It includes
 * whether training is on, the current item and whether repeat is allowed, plus the five info kinds
 * a distinction test can report.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System.Collections.Generic;

    public interface IDistinctionData
    {
        bool IsTraining { get; set; }
        int Progress { get; set; }
        IEnumerable<IDistinctionItem> Items { get; set; }
        int ActualItem { get; set; }
        bool IsSequenceRunning { get; }
        string InfoType { get; set; }
        bool IsRepeatEnabled { get; set; }
    }

    public enum DistinctionTestInfoType
    {
        UserAnswerRequired,
        SoundPlaying,
        CorrectAnswer,
        WrongAnswer,
        EmptyInfo
    }
}
