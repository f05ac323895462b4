using System.ComponentModel;

namespace Norlebex.PhonemeTest.Domain.SoundSystem
{
    /// <summary>
    /// Represents the settings for the mixer.
    /// </summary>
    public interface ISoundMixerSettings : IValidatable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the audio device id used for sound play.
        /// </summary>
        /// <value>
        /// The audio device id
        /// </value>
        string AudioDeviceId { get; set; }

        /// <summary>
        /// Gets or sets the volume of the application audio.
        /// </summary>
        /// <value>
        /// The application volume.
        /// </value>
        double ApplicationVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the application audio volume is enabled [application mute].
        /// </summary>
        /// <value>
        /// <c>true</c> if [application mute]; otherwise, <c>false</c>.
        /// </value>
        bool ApplicationMute { get; set; }

        /// <summary>
        /// Gets or sets the master volume.
        /// </summary>
        /// <value>
        /// The master volume.
        /// </value>
        double MasterVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the master volume is enabled [master mute].
        /// </summary>
        /// <value>
        /// <c>true</c> if [master mute]; otherwise, <c>false</c>.
        /// </value>
        bool MasterMute { get; set; }
    }
}
