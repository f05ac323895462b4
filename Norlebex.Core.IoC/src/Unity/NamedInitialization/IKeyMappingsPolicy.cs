/*
 * Internal ObjectBuilder policy mapping a Type to a named build key, in try-pattern style.
 */
using System;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    internal interface IKeyMappingsPolicy : IBuilderPolicy
    {
        bool TryGetValue(Type type, out NamedTypeBuildKey mappedTypeBuildKey);
    }
}
