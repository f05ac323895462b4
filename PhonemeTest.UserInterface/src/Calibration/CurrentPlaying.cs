/*
 * Four states for what is playing: None, QuickCheck, BaseSound or Sound.
 */
namespace Norlebex.PhonemeTest.UserInterface.Calibration
{
    internal enum CurrentPlaying
    {
        None,
        QuickCheck,
        BaseSound,
        Sound
    }
}
