/*
 * Creates TestConditions objects through their validating constructor, either as an unaided
 * default with blank text or from values the caller supplies.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.TestConditions
{
    using Serialization;
    using Serialization.ModelNode;

    public class TestConditionsFactory : ITestConditionsFactory
    {
        public ITestConditions CreateNew()
        {
            // Empty strings, not null, are passed to satisfy the constructor's argument guards.
            var testConditions = new TestConditions(false, "", "");

            return testConditions;
        }

        public ITestConditions CreateFromPrevious(bool isAided, string hearingAid, string settings)
        {
            var testConditions = new TestConditions(isAided, hearingAid, settings);

            return testConditions;
        }    
    }
}
