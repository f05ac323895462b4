/*
 * One detection button sent to the browser: its type, the type's name, and whether it was pressed
 * remotely.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class DetectionItem : IDetectionItem
    {
        public DetectionButtonType DetectionButton { get; set; }
        public string DetectionButtonTypeName { get; set; }
        public bool IsRemotePressed { get; set; }
    }
}
