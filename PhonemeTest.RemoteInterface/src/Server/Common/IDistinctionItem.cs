/*
 * One distinction answer button as exchanged with the remote: its type and name, its correct or
 * wrong marking, and whether it was pressed remotely.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using Norlebex.PhonemeTest.Domain;

    public interface IDistinctionItem
    {
        DistinctionButtonType ItemType { get; set; }
        string ItemTypeName { get; set; }
        bool IsCorrect { get; set; }
        bool IsWrong { get; set; }
        bool IsRemotePressed { get; set; }
    }
}
