/*
 * Represents one recognition item on a remote interface, with its logatome type, a display name,
 * correct and wrong flags, and a remote-pressed flag.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.Domain;

	public interface IRemoteInterfaceRecognitionItem
	{
		LogatomeType LogatomeType { get; set; }

		string LogatomeTypeName { get; set; }

		bool IsCorrect { get; set; }

		bool IsWrong { get; set; }

		bool IsRemotePressed { get; set; }
	}
}
