/*
 * Try-pattern lookup of the submodule ids installed under a manufacturer's module.
 */
namespace Norlebex.Installation.Libraries.Noah.Internal.Registration
{
    public interface IModuleEnumerationService
    {
        bool TryGetInstalledSubModules(int manufacturerId, int moduleId, out int[] installedSubModules);
    }
}
