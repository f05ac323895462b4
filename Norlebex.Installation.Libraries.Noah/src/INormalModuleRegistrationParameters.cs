/*
 * Normal-module registration parameters: the shared set plus module name, help file and uninstall
 * GUID.
 */
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah
{
    public interface INormalModuleRegistrationParameters : IBasicModuleRegistrationParameters
    {
        string ModuleName { get; }
        string HelpFile { get; }
        string UnInstallGuid { get; }
    }
}
