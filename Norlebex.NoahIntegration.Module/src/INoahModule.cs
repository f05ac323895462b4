/*
 * Identifies a module by name and by a packed id, which ModuleId.Manufacturer and ModuleId.LocalId
 * split into its parts.
 */
namespace Norlebex.NoahIntegration.Module
{
    public interface INoahModule
    {
        string Name { get; }
        int ModuleId { get; }
    }
}
