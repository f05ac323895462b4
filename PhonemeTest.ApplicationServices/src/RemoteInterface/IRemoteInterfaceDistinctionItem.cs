/*
 * Represents one distinction item on a remote interface, with its button type, a display name,
 * correct and wrong flags, and a remote-pressed flag.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.Domain;

	public interface IRemoteInterfaceDistinctionItem
	{
		DistinctionButtonType ItemType { get; set; }

		string ItemTypeName { get; set; }

		bool IsCorrect { get; set; }

		bool IsWrong { get; set; }

		bool IsRemotePressed { get; set; }
	}
}
