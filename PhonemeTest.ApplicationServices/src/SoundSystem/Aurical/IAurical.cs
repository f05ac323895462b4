/*
 * Controls an audiometer through paired values for two channels: volume levels, input sources,
 * left and right outputs, and reading and writing line-in sensitivity. A single flag switches
 * muting.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
	public interface IAurical
	{
		void SetVolume(int level1, int level2);

		void SetInput(AudiometerInput inp1, AudiometerInput inp2);

		void SetOutput(OutputTypeLeft out1, OutputTypeRight out2);

		void Mute(bool doMute);

		void SetLineInSensitivity(int sensCd1, int sensCd2);

		void GetLineInSensitivity(out int sensCd1, out int sensCd2);
	}
}
