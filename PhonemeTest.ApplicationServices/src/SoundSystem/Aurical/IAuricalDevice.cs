/*
 * Declares the device-level contract: every setter takes a pair of values, SetOutput pairs a left
 * with a right output enum, and the getter returns its pair through out parameters.
 */
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    public interface IAuricalDevice
    {
        void SetVolume(Int32 level1, Int32 level2);
        void SetInput(AudiometerInput inp1, AudiometerInput inp2);
        void SetOutput(OutputTypeLeft out1, OutputTypeRight out2);
        void Mute(Boolean doMute);
        void SetLineInSensitivity(Int32 sensCd1, Int32 sensCd2);
        void GetLineInSensitivity(out Int32 sensCd1, out Int32 sensCd2);
    }
}
