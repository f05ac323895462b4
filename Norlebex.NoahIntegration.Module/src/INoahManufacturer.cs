/*
 * Read-only manufacturer record holding a numeric code and a name.
 */
namespace Norlebex.NoahIntegration.Module
{
    public interface INoahManufacturer
    {
        int Code { get; }
        string Name { get; }
    }
}
