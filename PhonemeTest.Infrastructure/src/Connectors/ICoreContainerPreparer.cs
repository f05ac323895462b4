/*
 * Same shape as container preparation, but the method takes the core container.
 */
using Norlebex.Core.IoC;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors
{
    public interface ICoreContainerPreparer
    {
        void PrepareCoreContainer(IDependencyInjectionContainer coreContainer);
    }
}
