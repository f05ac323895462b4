/*
 * Internal ObjectBuilder policy carrying the single MethodInfo chosen for deferred injection.
 */
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
    internal interface IDeferredInjectionMethodsInfoPolicy : IBuilderPolicy
    {
        MethodInfo DeferredInjectionMethod { get; }
    }
}
