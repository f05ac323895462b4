/*
 * Seven sound kinds, listed in the same order as SoundTypeFrequency and SoundTypePressure.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum SoundType
    {
        wn70dBA,
        wn70dBA_0_5kHz,
        wn70dBA_2_0kHz,
        wn70dBA_4_0kHz,
        wn70dBA_6_0kHz,
        wn70dBA_8_0kHz,
        ISTS
    }
}
