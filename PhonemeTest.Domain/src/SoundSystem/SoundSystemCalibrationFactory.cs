/*
 * Builds a calibration holding a fixed set of seven sounds, each created with the same maximum
 * output level.
 */
using System.Collections.Generic;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.SoundSystem
{
    public class SoundSystemCalibrationFactory : ISoundSystemCalibrationFactory
    {
        #region ISoundSystemCalibrationFactory Members

        /// <summary>
        /// maxOutputLevel is passed unchanged to every Sound, and the sounds appear in the order of
        /// the initializer below.
        /// </summary>
        public ISoundSystemCalibration CreateNew(int maxOutputLevel)
        {
            var sounds = new List<ISound>
                {
                    new Sound(SoundType.wn70dBA, maxOutputLevel),
                    new Sound(SoundType.wn70dBA_0_5kHz, maxOutputLevel),
                    new Sound(SoundType.wn70dBA_2_0kHz, maxOutputLevel),
                    new Sound(SoundType.wn70dBA_4_0kHz, maxOutputLevel),
                    new Sound(SoundType.wn70dBA_6_0kHz, maxOutputLevel),
                    new Sound(SoundType.wn70dBA_8_0kHz, maxOutputLevel),
                    new Sound(SoundType.ISTS, maxOutputLevel)
                };

            var soundSystemCalibration = new SoundSystemCalibration(sounds);

            return soundSystemCalibration;
        }

        #endregion
    }
}
