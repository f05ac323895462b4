using System;
using System.ComponentModel;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    /// <summary>
    /// Read-only audiometer state, with change notification so bound views can react.
    /// </summary>
    public interface IAuricalInfo : INotifyPropertyChanged
    {
        Boolean IsEnabled { get; }
        /// <summary>
        /// This is separate from IsEnabled, so a device can be enabled and still have failed to
        /// initialize.
        /// </summary>
        Boolean UnableToInitialize { get; }

        /// <summary>
        /// Gets whether the Aurical will distribute sound to the selected outputs for both ears
        /// </summary>
        Boolean IsValidOutputSetup { get; }

        /// <summary>
        /// Gets whether the Aurical will play sound if the user sets some volume
        /// </summary>
        Boolean IsValidVolumeSetup { get; }
    }
}
