/*
 * One detection button as exchanged with the remote: its type, its type name, and whether it was
 * pressed remotely.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using Norlebex.PhonemeTest.Domain;

    public interface IDetectionItem
    {
        DetectionButtonType DetectionButton { get; set; }
        string DetectionButtonTypeName { get; set; }
        bool IsRemotePressed { get; set; }
    }
}
