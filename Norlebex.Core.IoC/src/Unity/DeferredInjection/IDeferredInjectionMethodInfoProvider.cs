/*
 * Try-pattern contract that, from a class type and an attribute array, yields a MethodInfo or
 * returns false.
 */
using System;
using System.Reflection;

namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
    public interface IDeferredInjectionMethodInfoProvider
    {
        bool TryGetInjectionMethodInfo(Type classType, Attribute[] attributes, out MethodInfo injectionMethod);
    }
}
