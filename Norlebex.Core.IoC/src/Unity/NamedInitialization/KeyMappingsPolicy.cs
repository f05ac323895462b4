using System;
using System.Collections.Generic;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// Policy that stores the mapping of the source type to the actual <see cref="NamedTypeBuildKey"/>.
    /// </summary>
	class KeyMappingsPolicy : Dictionary<Type, NamedTypeBuildKey>, IKeyMappingsPolicy
    {
    }
}
