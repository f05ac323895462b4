/*
 * Declares one step that prepares a supplied dependency injection container.
 */
using Norlebex.Core.IoC;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors
{
    public interface IContainerPreparer
    {
        void PrepareContainer(IDependencyInjectionContainer container);
    }
}
