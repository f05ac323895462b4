/*
 * ObjectBuilder policy exposing an IDeferredMethodInjectionHandler that the build pipeline can
 * look up.
 */
using Microsoft.Practices.ObjectBuilder2;
using Norlebex.Core.IoC.DeferredInjection;

namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
    public interface IDeferredMethodInjectionRegistrationPolicy : IBuilderPolicy
    {
        IDeferredMethodInjectionHandler InjectionHandler { get; }
    }
}
