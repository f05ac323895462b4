/*
 * Exposes the Aurical sound output options (an on/off flag, volume and the left and right output
 * types) as ISoundSystemSettings. Each getter and setter reads or writes the shared
 * IApplicationSettings directly, so this class holds no values of its own and changes show up at
 * once for anything else using that instance.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;

namespace Norlebex.PhonemeTest.ApplicationServices.Settings
{
    public class SoundSystemSettings : ISoundSystemSettings
    {
        /// <summary>
        /// Kept from the constructor's Guard.ArgumentNotNull call and used by every property.
        /// </summary>
        private readonly IApplicationSettings _applicationSettings;

        public SoundSystemSettings(IApplicationSettings applicationSettings)
        {
            _applicationSettings = Guard.ArgumentNotNull(applicationSettings, "applicationSettings");
        }
        /// <summary>
        /// Reads and writes the IsAuricalSoundOutputDevice setting, whose name differs from this
        /// property's.
        /// </summary>
        public bool IsAuricalInitializationEnabled
        {
            get { return _applicationSettings.IsAuricalSoundOutputDevice; }
            set { _applicationSettings.IsAuricalSoundOutputDevice = value; }
        }
        public double AuricalVolume
        {
            get { return _applicationSettings.AuricalVolume; }
            set { _applicationSettings.AuricalVolume = value; }
        }
        public OutputTypeLeft AuricalOutputTypeLeft
        {
            get { return _applicationSettings.AuricalOutputTypeLeft; }
            set { _applicationSettings.AuricalOutputTypeLeft = value; }
        }
        public OutputTypeRight AuricalOutputTypeRight
        {
            get { return _applicationSettings.AuricalOutputTypeRight; }
            set { _applicationSettings.AuricalOutputTypeRight = value; }
        }
    }   
}
