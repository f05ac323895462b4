/*
 * Names audiometer input sources with fixed explicit values; after 6, the values jump to 10.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
	public enum AudiometerInput
	{
		aiOff = 0,
		aiTone = 1,
		aiNoise = 2,
		aiCD1 = 3,
		aiCD2 = 4,
		aiLiveVoice = 5,
		aiTalkOver = 6,
		aiWBN = 10,
		aiSpeechN = 11,
		aiNBN = 12
	}
}
