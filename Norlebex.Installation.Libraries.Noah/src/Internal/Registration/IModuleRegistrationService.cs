/*
 * Internal registration contract: registers normal or super modules by id with their parameters,
 * and unregisters them by manufacturer and module id.
 */
namespace Norlebex.Installation.Libraries.Noah.Internal.Registration
{
    internal interface IModuleRegistrationService
    {
        void Unregister(int manufacturerId, int moduleId);
        void RegisterNormalModule(int moduleId, INormalModuleRegistrationParameters parameters);
        void RegisterSuperModule(int moduleId, ISuperModuleRegistrationParameters parameters);
    }
}
