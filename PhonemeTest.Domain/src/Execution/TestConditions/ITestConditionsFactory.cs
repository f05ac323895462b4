/*
 * Creates empty test conditions, or conditions seeded from previous values.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.TestConditions
{
    public interface ITestConditionsFactory
    {
        ITestConditions CreateNew();
        ITestConditions CreateFromPrevious(bool isAided, string hearingAid, string settings);
    }
}
