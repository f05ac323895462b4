/*
 * Offers commands to link a second-screen tablet or to cancel linking. It also exposes the address
 * and port, and a barcode geometry to display.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using System.Windows.Input;
	using System.Windows.Media;

	public interface IConnectionLinkService
	{
		ICommand LinkForSecondScreenTabletCommand { get; }

		ICommand CancelCommand { get; }

		string AddressAndPort { get; }

		Geometry EncodedBarcodeGeometry { get; }
	}
}
