/*
 * Data type of an action: its type code plus a format and a format extension.
 */
namespace Norlebex.NoahIntegration.Module
{
    public interface INoahDataType
    {
        NoahDataTypeCode Code { get; }
        short Format { get; }
        short FormatExt { get; }
    }
}
