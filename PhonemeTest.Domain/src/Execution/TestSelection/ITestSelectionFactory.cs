/*
 * Creates a test selection bound to a given session template configuration.
 */
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Execution.TestSelection
{
    public interface ITestSelectionFactory
    {
        ITestSelection CreateNew(ISessionTemplateConfiguration configuration);
    }
}
