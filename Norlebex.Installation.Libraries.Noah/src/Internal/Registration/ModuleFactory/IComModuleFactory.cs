/*
 * Builds the Telvara installation COM Module for a normal or super module from its registration
 * parameters, using the ModuleInstServer it is given.
 */
using Interop.Telvara.Installation;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration.ModuleFactory
{
    public interface IComModuleFactory
    {
        Module CreateNormalComModule(ModuleInstServer installationServer, INormalModuleRegistrationParameters parameters);
        Module CreateSuperComModule(ModuleInstServer installationServer, ISuperModuleRegistrationParameters parameters);
    }
}
