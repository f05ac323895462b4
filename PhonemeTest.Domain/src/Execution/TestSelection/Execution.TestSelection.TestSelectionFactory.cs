/*
 * Wraps a given session template configuration in a new TestSelection, whose constructor passes
 * that configuration through its argument guard.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.TestSelection
{
	using Norlebex.ModelFramework.ModelInfo;
	using PhonemeTest.Domain.Configuration;
	using Serialization;
	using Serialization.Model;
	using Serialization.ModelNode;

    public class TestSelectionFactory : ITestSelectionFactory
    {
        public ITestSelection CreateNew(ISessionTemplateConfiguration configuration)
        {
            var testSelection = new TestSelection(configuration);

            return testSelection;
        }
    }
}
