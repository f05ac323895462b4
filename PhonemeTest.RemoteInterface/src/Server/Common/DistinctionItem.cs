/*
 * One distinction button sent to the browser: its type and name, and flags marking it correct,
 * wrong or remotely pressed.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class DistinctionItem : IDistinctionItem
    {
        public DistinctionButtonType ItemType { get; set; }
        public string ItemTypeName { get; set; }
        public bool IsCorrect { get; set; }
        public bool IsWrong { get; set; }
        public bool IsRemotePressed { get; set; }
    }
}
