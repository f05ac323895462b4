/*
 * Read-only set of module data shared by normal and super module registrations: manufacturer name
 * and id, module GUID and id, category, logo path, and CanMake/CanShow lists.
 */
using System.Collections.Generic;
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah
{
    public interface IBasicModuleRegistrationParameters
    {
        string ManufactorerName { get; }
        int ManufacturerId { get; }
        string ModuleGuid { get; }
        string ModuleCategory { get; }
        string LogoPath { get; }
        int ModuleId { get; }
        List<CanMake> CanMakes { get; }
        List<CanShow> CanShows { get; }
    }
}
