/*
 * Holds the Aurical device settings: whether its initialization is enabled, its volume, and its
 * left and right output types.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Settings
{
	using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;

	public interface ISoundSystemSettings
	{
		bool IsAuricalInitializationEnabled { get; }

		double AuricalVolume { get; set; }

		OutputTypeLeft AuricalOutputTypeLeft { get; set; }

		OutputTypeRight AuricalOutputTypeRight { get; set; }
	}
}
