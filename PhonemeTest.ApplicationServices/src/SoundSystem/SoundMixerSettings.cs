/*
 * Keeps a cached copy of the selected output device's mixer values and exposes them as bindable
 * properties. Update reads each value from an ISoundMixer, or falls back to defaults when the
 * mixer is null or unavailable. It raises a change notification per field and returns whether
 * anything changed. The setters never write the cached fields; they pass the new value to the
 * sound mixer service, so a property shows it only after a later Update has read it back.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.General.Audio;
using Norlebex.PhonemeTest.Domain.SoundSystem;
using Norlebex.PhonemeTest.Library.Presentation.Common;

// ReSharper disable ExplicitCallerInfoArgument
namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
    public class SoundMixerSettings : ValidatableBase, ISoundMixerSettings
    {
        #region FIELDS

        /// <summary>
        /// Receives every property write; this object only mirrors what the mixer later reports.
        /// </summary>
        private readonly ISoundMixerServiceInternal _soundMixerService;
        private string _audioDeviceId;
        private double _masterVolume;
        private double _applicationVolume;
        private bool _masterMute;
        private bool _applicationMute;
        private int _numberOfDevices;
        #endregion

        #region CONSTRUCTION
        public SoundMixerSettings(ISoundMixerServiceInternal soundMixerService)
        {
            _soundMixerService = soundMixerService;
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Returns true when at least one cached value or the validity state changed. The |=
        /// operator does not short-circuit, so every field is refreshed even after an earlier one
        /// already reported a change.
        /// </summary>
        public bool Update(ISoundMixer soundMixer, ILogService logService)
        {
            // With a null or unavailable mixer each value falls back to its default: empty device
            // id, zero volumes, no mute and zero devices.
            bool isSoundMixerAvailable = (soundMixer != null && soundMixer.IsSoundMixerAvailable);
            try
            {
                var changed = ChangeAndNotify(ref _audioDeviceId, isSoundMixerAvailable ? soundMixer.GetSelectedOuputAudioDevice().DeviceId : string.Empty, () => AudioDeviceId);
            
                changed |= ChangeAndNotify(ref _masterVolume, (isSoundMixerAvailable ? soundMixer.GetMasterVolumeFromSelectedOutputAudioDevice() : 0), () => MasterVolume);
                changed |= ChangeAndNotify(ref _applicationVolume, (isSoundMixerAvailable ? soundMixer.GetApplicationVolumeFromSelectedOutputAudioDevice() : 0), () => ApplicationVolume);
                changed |= ChangeAndNotify(ref _masterMute, isSoundMixerAvailable && soundMixer.GetMasterMuteFromSelectedOuputAudioDevice(), () => MasterMute);
                changed |= ChangeAndNotify(ref _applicationMute, isSoundMixerAvailable && soundMixer.GetApplicationMuteFromSelectedOutputAudioDevice(), () => ApplicationMute);
                changed |= ChangeAndNotify(ref _numberOfDevices, isSoundMixerAvailable ? soundMixer.OutputAudioDevices.Count : 0, () => NumberOfDevices);
                // Validity follows mixer availability and counts as a change like the other
                // values.
                changed |= UpdateIsValid(isSoundMixerAvailable);
                logService.InfoFormat("Update: AudioDevice {0}, Master {1}, Appl {2}", _audioDeviceId, _masterVolume.ToString("F2", InternationalInfo.Format), _applicationVolume.ToString("F2", InternationalInfo.Format));
                return changed;

            }
            catch (SoundMixerException e)
            {
                // An exception partway through leaves the fields assigned before it updated and
                // notified, yet false is returned.
                logService.Error("SoundMixerService values update failed!", e);
                return false;
            }
        }

        #endregion

        #region PROPERTIES

        public string AudioDeviceId
        {
            get { return _audioDeviceId; }
            set 
            { 
                // Only forwards the request under this label; the getter keeps returning the old
                // id until Update reads the selected device back.
                _soundMixerService.TryUpdateValues("SoundMixerSettings.AudioDeviceId", 
                    soundMixer => soundMixer.SetOuputAudioDevice(value));
            }
        }

        public double MasterVolume
        {
            get { return _masterVolume; }
            set
            {
                // Same forwarding as AudioDeviceId; the new volume appears only after the next
                // Update.
                _soundMixerService.TryUpdateValues("SoundMixerSettings.MasterVolume",
                    soundMixer => soundMixer.SetMasterVolumeOfSelectedOutputAudioDevice(value));
            }
        }

        public double ApplicationVolume
        {
            get { return _applicationVolume; }
            set
            {
                _soundMixerService.TryUpdateValues("SoundMixerSettings.ApplicationVolume",
                    soundMixer => soundMixer.SetApplicationVolumeOfSelectedOutputAudioDevice(value)); 
            }
        }

        public bool MasterMute
        {
            get { return _masterMute; }
            set
            {
                _soundMixerService.TryUpdateValues("SoundMixerSettings.MasterMute",
                    soundMixer => soundMixer.SetMasterMuteOfSelctedOutputAudioDevice(value));
            }
        }

        public bool ApplicationMute
        {
            get { return _applicationMute; }
            set
            {
                _soundMixerService.TryUpdateValues("SoundMixerSettings.ApplicationMute",
                    soundMixer => soundMixer.SetApplicationMuteOfSelectedOutputAudioDevice(value)); 
            }
        }

        /// <summary>
        /// Read-only count of output devices seen by the last Update, zero when no mixer was
        /// available.
        /// </summary>
        public int NumberOfDevices
        {
            get { return _numberOfDevices; }
        }
        #endregion

    }
}
// ReSharper restore ExplicitCallerInfoArgument
