/*
 * Distinguishes maintenance items from test stimuli, using uint-backed values 0 and 1.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public enum RecognitionItemType : uint
    {
        Maintenance = 0x00,
        TestStimulus = 0x01
    }
}
