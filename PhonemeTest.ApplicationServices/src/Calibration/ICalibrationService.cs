/*
 * Exposes a single command that a view can bind to in order to start calibration.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Calibration
{
	using System.Windows.Input;

	public interface ICalibrationService
	{
		ICommand StartCalibrationCommand { get; }
	}
}
