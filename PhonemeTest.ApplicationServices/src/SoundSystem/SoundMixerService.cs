/*
 * Wraps the audio library's SoundMixer. It creates the mixer on explicit initialization, exposes
 * its values through SoundMixerSettings, lists the output devices and plays or stops sounds. Three
 * sets of values are involved: startup values backed up at initialization and restored by
 * RestoreSettings and Dispose, the selected values saved before switching, and the global settings
 * applied by ApplySettings. After AudioDeviceId changes, the volume and mute steps run as
 * DataChange actions through IDispatcher rather than immediately. Mixer data-change events refresh
 * the settings and device list through DispatchActionOnce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Threading;
using Norlebex.General.Audio;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Internal;
using Norlebex.PhonemeTest.Domain.SoundSystem;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
    public class SoundMixerService : DeferredInitializedServiceBase, ISoundMixerService, ISoundMixerServiceInternal
    {
        private readonly IDispatcher _dispatcher;
        private readonly ILogService _logService;
        private readonly SoundMixerSettings _settings;
        private readonly IGlobalSettings _globalSettings;

        /// <summary>
        /// Enabled only while the settings are not valid; executing it calls
        /// TryToInitializeExplicit.
        /// </summary>
        private Command<object> _initializeCommand;
        /// <summary>
        /// The same record is passed to DispatchActionOnce for every mixer data-change event.
        /// </summary>
        private readonly DispatchRecord _dispatchRecord = new DispatchRecord();
        private ISoundMixer _soundMixer;

        /// <summary>
        /// Startup values are backed up at initialization. A NaN in _startupMasterVolume means no
        /// backup has been done yet.
        /// </summary>
        private string _startupAudioDeviceId = string.Empty;
        private double _startupMasterVolume = double.NaN;
        private double _startupApplicationVolume = double.NaN;
        private bool _startupMasterMute;
        private bool _startupApplicationMute;

        /// <summary>
        /// Selected values are saved before the global settings overwrite them, and are reapplied
        /// by RestoreSettings and SelectAudioDevice.
        /// </summary>
        private string _selectedAudioDeviceId = string.Empty;
        private double _selectedMasterVolume = double.NaN;
        private double _selectedApplicationVolume = double.NaN;
        private bool _selectedMasterMute;
        private bool _selectedApplicationMute;

        /// <summary>
        /// Maps device id to device name; it is null until the mixer exists.
        /// </summary>
        private Dictionary<string, string> _audioDevices;

        public SoundMixerService(IDispatcher dispatcher, [LogServiceName] ILogService logService, IGlobalSettings globalSettings)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _settings = new SoundMixerSettings(this);
            InitializeCommands();
        }

        public ISoundMixerSettings Settings { get { return _settings; } }
        public event EventHandler SettingsUpdated;
        public ICommand InitializeCommand { get { return _initializeCommand; } }

        public void TryToInitializeExplicit()
        {
            _logService.Info("Try to init SoundMixerService!");
            // The mixer is created only once. If creation throws, _soundMixer stays null and a
            // later call tries again.
            if (_soundMixer == null)
            {
                Initialize();
            }
        }

        public void BackupCurrentSettings()
        {
            // The values are read through Settings, which UpdateSoundMixerSettings fills during
            // InitSoundMixer. That is why Initialize backs up only after the mixer is created.
            _startupAudioDeviceId = Settings.AudioDeviceId;
            _startupMasterVolume = Settings.MasterVolume;
            _startupApplicationVolume = Settings.ApplicationVolume;
            _startupMasterMute = Settings.MasterMute;
            _startupApplicationMute = Settings.ApplicationMute;
        }

        public void ApplySettings()
        {
            // The current device is remembered as selected before the global device replaces it.
            _selectedAudioDeviceId = Settings.AudioDeviceId;
            if (!string.IsNullOrEmpty(_globalSettings.AudioDeviceId))
            {
                Settings.AudioDeviceId = _globalSettings.AudioDeviceId;
                // Volume and mute are applied in a later dispatched step after the device change.
                // With no global device they are applied at once below.
                _dispatcher.DispatchAction(DispatchReason.DataChange, BackupCurrentSettingsAndApplySelected);
            }
            else
            {
                BackupCurrentSettingsAndApplySelected();
            }
        }

        public void RestoreSettings()
        {
            // Returns early if no backup has been taken yet.
            if (double.IsNaN(_startupMasterVolume))
            {
                _logService.InfoFormat("RestoreSettings: No restoring possible before backup has been done.");
                return;
            }

            // Apply selected settings before applying the audio device so that MasterVolume has a correct value when periodically TryApplyOutputSettings() is triggered.
            Settings.MasterVolume = _selectedMasterVolume;
            Settings.ApplicationVolume = _selectedApplicationVolume;
            Settings.MasterMute = _selectedMasterMute;
            Settings.ApplicationMute = _selectedApplicationMute;
            // The device is switched back first, and the startup volumes and mutes follow in a
            // dispatched step.
            Settings.AudioDeviceId = _startupAudioDeviceId;
            _dispatcher.DispatchAction(DispatchReason.DataChange, RestoreStartupSettings);
        }

        public void PlaySound(string fileName, int attenuation, bool repeatSound)
        {
            // Playback requests are silently ignored while there is no usable mixer.
            if (_soundMixer != null && _soundMixer.IsSoundMixerAvailable)
            {
                _soundMixer.PlaySound(fileName, attenuation, repeatSound);
            }
        }

        public void StopSound()
        {
            if (_soundMixer != null && _soundMixer.IsSoundMixerAvailable)
            {
                _soundMixer.StopSound();
            }
        }

        public event EventHandler PlayFinished;
        public event EventHandler InitializationFailed;

        public IList<string> GetOutputAudioDevicesNames()
        {
            if (_audioDevices != null)
            {
                // Returns device names only, in dictionary order. The result is null before
                // initialization.
                return _audioDevices.Values.ToList();
            }
            return null;
        }

        public string GetSelectedOutputAudioDeviceName()
        {
            if (_soundMixer != null)
            {
                return _soundMixer.GetSelectedOuputAudioDevice().DeviceName;
            }
            return null;
        }

        public void SelectAudioDevice(string deviceName)
        {
            // An unknown name or a missing mixer leaves _selectedAudioDeviceId unchanged. If two
            // devices share a name, the first matching id in enumeration wins.
            if (_soundMixer != null && _audioDevices != null && _audioDevices.ContainsValue(deviceName))
            {
                foreach (var device in _audioDevices)
                {
                    if (device.Value == deviceName)
                    {
                        _selectedAudioDeviceId = device.Key;
                        break;
                    }
                }
            }
            // Runs even when no new device was picked, so the selected values are reapplied to the
            // current selection.
            _dispatcher.DispatchAction(DispatchReason.DataChange, SelectedAudioDeviceById);
        }

        public override void Dispose()
        {
            if (_soundMixer != null)
            {
                // Restores startup values before unsubscribing and disposing; the startup values
                // are applied at once because a dispatched step would run after the mixer is gone.
                RestoreSettings();
                // Mirrors the early return in RestoreSettings, so startup values are written only
                // after a backup exists.
                if (!double.IsNaN(_startupMasterVolume))
                {
                    RestoreStartupSettings();
                }
                _soundMixer.SoundMixerDataChanged -= OnSoundMixerSoundMixerDataChanged;
                _soundMixer.Dispose();
            }
        }

        /// <summary>
        /// Only SoundMixerException is caught and logged; other exceptions propagate.
        /// </summary>
        public bool TryUpdateValues(string updateDescription, Action<ISoundMixer> updateAction)
        {
            if (_soundMixer != null)
            {
                try
                {
                    updateAction(_soundMixer);
                }
                catch (SoundMixerException e)
                {
                    _logService.Error("SoundMixerService values update failed!", e);
                }
            }
            // Returns true whether or not a mixer existed or the update succeeded.
            return true;
        }

        private void InitializeCommands()
        {
            _initializeCommand = new Command<object>(o => TryToInitializeExplicit(), o => !_settings.IsValid);
        }

        #region IDeferredInitializedService Members

        private void Initialize()
        {
            // Order matters: mixer first, then the backup, then marking as initialized. If
            // InitSoundMixer throws, neither later step runs.
            InitSoundMixer();
            BackupCurrentSettings();
            if (!(IsInitialized))
            {
                MarkAsInitialized();
            }
        }

        private void InitSoundMixer()
        {
            try
            {
                // On failure the error is logged as fatal and InitializationFailed is raised, then
                // a plain Exception with the message is thrown.
                _soundMixer = new SoundMixer(new LogServiceAdapter(_logService));
            }
            catch (SoundMixerException e)
            {
                _logService.Fatal("Could not initialize sound mixer!", e);
                InitializationFailed.Notify(this, new EventArgs());
                throw new Exception(e.Message);
            }

            if (_soundMixer != null)
            {
                _soundMixer.PlayFinished += OnSoundMixerPlayFinished;
                _soundMixer.SoundMixerDataChanged += OnSoundMixerSoundMixerDataChanged;
                InitializeAudioDevices();
            }
            // UpdateSoundMixerSettings rebuilds the device list as well, so at startup the list is
            // built twice.
            UpdateSoundMixerSettings();
        }

        private void InitializeAudioDevices()
        {
            // A new dictionary is built on every call so the list follows the mixer's current
            // devices.
            _audioDevices = new Dictionary<string, string>();
            foreach (var device in _soundMixer.OutputAudioDevices)
            {
                // If a device id appears twice, the first name is kept.
                if (!_audioDevices.ContainsKey(device.DeviceId))
                {
                    _audioDevices.Add(device.DeviceId, device.DeviceName);
                }
            }
        }
        #endregion

        private void OnSoundMixerPlayFinished(object sender, EventArgs e)
        {
            PlayFinished.Notify(this, new EventArgs());
        }

        private void UpdateSoundMixerSettings()
        {
            InitializeAudioDevices();
            // SettingsUpdated is raised only when Update returns true.
            if (_settings.Update(_soundMixer, _logService))
            {
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private void OnSoundMixerSoundMixerDataChanged(object sender, EventArgs e)
        {
            // Add delay because otherwise it will not work in the client settings on windows surface
            _dispatcher.DispatchActionOnce(_dispatchRecord, DispatchReason.DataChange, UpdateSoundMixerSettings);
        }

        private void BackupCurrentSettingsAndApplySelected()
        {
            // Before the global values overwrite them, the current volumes and mutes are saved as
            // the selected values.
            _selectedMasterVolume = Settings.MasterVolume;
            _selectedApplicationVolume = Settings.ApplicationVolume;
            _selectedMasterMute = Settings.MasterMute;
            _selectedApplicationMute = Settings.ApplicationMute;

            Settings.MasterMute = _globalSettings.MasterMute;

            // The global master volume is used only when it is below double.MaxValue and the
            // global device is the one now selected. For example, a global device of A with B
            // selected gives a master volume of 0.
            if (_globalSettings.MasterVolume < double.MaxValue && _globalSettings.AudioDeviceId == Settings.AudioDeviceId)
            {
                Settings.MasterVolume = _globalSettings.MasterVolume;
            }
            else
            {
                Settings.MasterVolume = 0;
            }

            // Application volume and mute are applied one dispatched step later.
            _dispatcher.DispatchAction(DispatchReason.DataChange, ApplySelectedApplicationSettings);
        }

        private void ApplySelectedApplicationSettings()
        {
            Settings.ApplicationMute = _globalSettings.ApplicationMute;
            Settings.ApplicationVolume = _globalSettings.ApplicationVolume;
        }

        /// <summary>
        /// RestoreSettings runs this as a dispatched step, and Dispose calls it directly.
        /// </summary>
        private void RestoreStartupSettings()
        {
            Settings.MasterVolume = _startupMasterVolume;
            Settings.ApplicationVolume = _startupApplicationVolume;
            Settings.MasterMute = _startupMasterMute;
            Settings.ApplicationMute = _startupApplicationMute;
        }

        private void SelectedAudioDeviceById()
        {
            // The selected values are restored on the current device before switching, and then
            // the ApplySettings path is followed.
            Settings.MasterVolume = _selectedMasterVolume;
            Settings.ApplicationVolume = _selectedApplicationVolume;
            Settings.MasterMute = _selectedMasterMute;
            Settings.ApplicationMute = _selectedApplicationMute;
            if (!string.IsNullOrEmpty(_selectedAudioDeviceId))
            {
                Settings.AudioDeviceId = _selectedAudioDeviceId;
                _dispatcher.DispatchAction(DispatchReason.DataChange, BackupCurrentSettingsAndApplySelected);
            }
            else
            {
                BackupCurrentSettingsAndApplySelected();
            }
        }
    }
}
