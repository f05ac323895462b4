/*
 * Declares what a calibration settings screen binds to: commands to play sounds, run checks, save,
 * continue, cancel and close, along with the sound list, output-device flags, volume values and
 * selectable device and output-type lists. Implementations hold all the state, and the interface
 * sets no call order or validation of its own.
 */
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;
using Norlebex.PhonemeTest.Domain;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.UserInterface.Calibration
{
    public interface ICalibrationSettingsViewModel
    {
        #region Commands provided by the view model

        /// <summary>
        /// Command to continue the test workflow after the calibration settings are corrected.
        /// </summary>
        Command ContinueCommand { get; }

        /// <summary>
        /// Command to save the given settings.
        /// </summary>
        Command SaveCommand { get; }

        /// <summary>
        /// Command to cancel the calibration.
        /// </summary>
        Command CancelCommand { get; }

        Command PlayQuickCheckSoundCommand { get; }

        /// <summary>
        /// Unlike the other play commands, this one takes the sound to play as its argument, of the
        /// same ISound type that AvailableSounds lists.
        /// </summary>
        Command<ISound> PlaySoundCommand { get; }

        Command PlayBaseSoundCommand { get; }

        Command SpectralCheckCommand { get; }

        Command ShowSystemCalibrationCommand { get; }

        Command CloseCommand { get; }

        Command ShowHelpCommand { get; }

        #endregion

        List<ISound> AvailableSounds { get; }

        bool UseSurroundSoundSystem { get; set; }

        bool UseAuricalOutputDevice { get; set; }

        /// <summary>
        /// Get-only, so the implementation decides validity itself; a bound view can read it but
        /// not set it.
        /// </summary>
        bool AuricalSettingsValid { get; }

        double AuricalVolume { get; set; }

        bool IsSoundPlaying { get; set; }

        bool HasBroadbandCalibrationSeen { get; set; }

        bool HasSpectralCheckSeen { get; set; }

        #region Settings

        IAuricalSettings AuricalSettings { get; }

        #endregion

        IDataRefresh SoundMixerServiceInitializationDataRefresh { get; }

        ICollectionView<string> AudioDeviceList { get; }

        /// <summary>
        /// The element type is nullable, so the list may hold a null entry alongside the output
        /// types.
        /// </summary>
        ICollectionView<OutputTypeLeft?> AuricalOutputTypesLeft { get; }

        ICollectionView<OutputTypeRight?> AuricalOutputTypesRight { get; }

        double SliderMasterVolume { get; set; }
    }
}
