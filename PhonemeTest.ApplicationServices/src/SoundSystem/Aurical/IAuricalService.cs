/*
 * Service contract that takes a single Double volume, unlike the device's two Int32 levels, plus
 * enabling and output selection.
 */
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical {
    public interface IAuricalService {
        void SetEnabled(Boolean enable);
        void SetVolume(Double volume);
        void SetOutput(OutputTypeLeft outputTypeLeft, OutputTypeRight outputTypeRight);
    }
}
