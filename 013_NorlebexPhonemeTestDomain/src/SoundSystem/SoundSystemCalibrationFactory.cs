using System.Collections.Generic;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.SoundSystem
{
    public class SoundSystemCalibrationFactory : ISoundSystemCalibrationFactory
    {
        #region ISoundSystemCalibrationFactory Members

        /// <summary>
        /// Creates one sound of each listed type, all starting at the same maximum output level.
        /// </summary>
        public ISoundSystemCalibration CreateNew(int maxOutputLevel)
        {
            var sounds = new List<ISound>
                {
                    new Sound(SoundType.word, maxOutputLevel),
                    new Sound(SoundType.fall1, maxOutputLevel),
                    new Sound(SoundType.fall2, maxOutputLevel),
                    new Sound(SoundType.level_up, maxOutputLevel),
                    new Sound(SoundType.level_down, maxOutputLevel),
                    new Sound(SoundType.start_beep, maxOutputLevel),
                    new Sound(SoundType.calibration, maxOutputLevel)
                };

            // The calibration takes a copy of this list.
            var soundSystemCalibration = new SoundSystemCalibration(sounds);

            return soundSystemCalibration;
        }

        #endregion
    }
}
