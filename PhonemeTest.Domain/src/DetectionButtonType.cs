/*
 * Detection answer buttons: two verdicts, plus Repeat and Undefined.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum DetectionButtonType
    {
        Detected,
        NotDetected,
        Repeat,
        Undefined
    }
}
