/*
 * Marks a distinction item as either a carrier or a test stimulus.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public enum DistinctionItemType
    {
        Carrier,
        TestStimulus
    }
}
