/*
 * Registers normal and super modules with Noah by id and parameters, and unregisters them by
 * manufacturer and module id, which CalculateNoahModuleId maps to one Noah id.
 */
namespace Norlebex.Installation.Libraries.Noah
{
    public interface INoahRegistrationAdapter
    {
        void RegisterSuperModule(int superModuleId, ISuperModuleRegistrationParameters parameters);
        void RegisterNormalModule(int moduleId, INormalModuleRegistrationParameters parameters);
        void UnregisterSuperModule(int manufacturerId, int moduleId);
        void UnregisterNormalModule(int manufacturerId, int moduleId);
        bool IsSTAThread();
        int CalculateNoahModuleId(int manufacturerId, int moduleId);
    }
}
