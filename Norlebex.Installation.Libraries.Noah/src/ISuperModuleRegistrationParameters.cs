/*
 * Super-module registration parameters: the shared set plus a super-module name and the ids of its
 * submodules.
 */
using System.Collections.Generic;
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah
{
    public interface ISuperModuleRegistrationParameters : IBasicModuleRegistrationParameters
    {
        string SuperModuleName { get; }
        ICollection<int> SubmoduleIds { get; }
    }
}
