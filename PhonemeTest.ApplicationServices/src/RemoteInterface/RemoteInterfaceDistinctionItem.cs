/*
 * Data for one distinction button shown remotely: its type, display name and its correct, wrong
 * and remote-pressed markers.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class RemoteInterfaceDistinctionItem : IRemoteInterfaceDistinctionItem
    {
        public DistinctionButtonType ItemType { get; set; }

        public string ItemTypeName { get; set; }

        public bool IsCorrect { get; set; }

        public bool IsWrong { get; set; }

        public bool IsRemotePressed { get; set; }
    }
}
