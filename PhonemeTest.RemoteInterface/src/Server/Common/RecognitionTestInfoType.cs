/*
 * Status info kinds numbered from zero, so the default value is UserAnswerRequired.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public enum RecognitionTestInfoType
    {
        UserAnswerRequired,
        SoundPlaying,
        CorrectAnswer,
        WrongAnswer,
        EmptyInfo
    }
}
