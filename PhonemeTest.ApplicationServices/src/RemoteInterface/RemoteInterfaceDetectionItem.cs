/*
 * Data for one detection button on the remote interface: its type, display name and whether the
 * remote pressed it.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class RemoteInterfaceDetectionItem : IRemoteInterfaceDetectionItem
    {
        public DetectionButtonType DetectionButton { get; set; }

        public string DetectionButtonTypeName { get; set; }

        public bool IsRemotePressed { get; set; }
    }
}
