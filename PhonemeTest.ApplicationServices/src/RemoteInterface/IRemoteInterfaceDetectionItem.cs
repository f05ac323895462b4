/*
 * Represents one detection button on a remote interface, with its type, a display name and whether
 * it was pressed remotely.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.Domain;

	public interface IRemoteInterfaceDetectionItem
	{
		DetectionButtonType DetectionButton { get; set; }

		string DetectionButtonTypeName { get; set; }

		bool IsRemotePressed { get; set; }
	}
}
