/*
 * Holds switches that show a preparation screen before detection, distinction or recognition, and
 * a switch that shows the edit-configuration entry point.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Settings
{
	public interface IUserInterfaceSettings
	{
		bool ShowPreparationScreenForDetection { get; set; }

		bool ShowPreparationScreenForDistinction { get; set; }

		bool ShowPreparationScreenForRecognition { get; set; }

		bool ShowEditConfigurationEntryPoint { get; set; }
	}
}
