/*
 * Runs a calibration screen for the sound system. It loads the output device, surround and Aurical
 * options and lets the user play calibration sounds through the sequence controller. Changes are
 * written back to the global and sound-system settings on Save, or rolled back to snapshots taken
 * in the constructor on Cancel. The sound mixer may not be initialized yet, so a DataRefresh
 * object triggers initialization later, and an Aurical enable request waits in
 * _enableAuricalRequested until the mixer is ready. Changing the device, surround, Aurical use or
 * master volume clears HasBroadbandCalibrationSeen, and that flag is what enables Save and
 * Continue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Norlebex.Core;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.SoundSystem;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Application = System.Windows.Application;

namespace Norlebex.PhonemeTest.UserInterface.Calibration
{
    /// <summary>
    /// Raises PropertyChanged by hand through the PropertyChangedEventHandlerExtensions helpers.
    /// Several setters therefore notify even when the value has not changed.
    /// </summary>
    public class CalibrationSettingsViewModel
        : ICalibrationSettingsViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        private readonly IEnvironment _environment;
        private readonly IExceptionHandlingWorkflowController _exceptionHandlingWorkflowController;
        private readonly IGlobalSettings _globalSettings;
        /// <summary>
        /// Snapshot taken at construction. RestoreSoundSystemSetting writes it back on Cancel, and
        /// the UseAuricalOutputDevice setter reads it to decide whether the Aurical device must be
        /// switched.
        /// </summary>
        private readonly bool _initialUseAuricalOutputDevice;
        private readonly bool _initialUseSurroundSoundSystem;
        /// <summary>
        /// Snapshot of the calibration flag after the calibratable check in the constructor. Cancel
        /// writes this adjusted value back, not the raw stored value.
        /// </summary>
        private readonly bool _initialHasBroadbandCalibrationSeen;
        private readonly ISoundSystemCalibrationSequenceControllerService _sequenceController;
        private readonly ISoundMixerService _soundMixerService;
        /// <summary>
        /// IsDataRefreshRequired starts true only when the mixer is not yet initialized. Its
        /// RefreshDataRequested event drives deferred initialization through
        /// OnSoundMixerServiceInitializationDataRefreshRequested.
        /// </summary>
        private readonly DataRefresh _soundMixerServiceInitializationDataRefresh;
        private readonly ISoundSystemSettings _soundSystemSettings;
        private readonly IViewsController _viewsController;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;
        private IAuricalSettings _auricalSettings;
        private double _auricalVolume;
        private ISound _broadbandSound;
        private ISound _istsSound;
        private bool _useAuricalOutputDevice;
        /// <summary>
        /// Set when Aurical should be applied but the mixer is not initialized yet. The refresh
        /// handler reads it and calls EnableAurical once initialization has been attempted.
        /// </summary>
        private bool _enableAuricalRequested;
        private bool _useSurroundSoundSystem;
        /// <summary>
        /// Overwritten each time InitializeAudioDeviceList rebuilds the device list.
        /// </summary>
        private string _initialAudioDevice;
        private bool _isSoundPlaying;
        private bool _hasBroadbandCalibrationSeen;
        private bool _hasSpectralCheckSeen;
        
        public CalibrationSettingsViewModel(
            IViewsController viewsController, 
            ISoundSystemCalibrationSequenceControllerService sequenceController,
            IGlobalSettings globalSettings, 
            ISoundSystemSettings soundSystemSettings, 
            IAuricalSettings auricalSettings, 
            ISoundMixerService soundMixerService,
            ISoundSystemCalibrationFactory soundSystemCalibrationFactory,
            IExceptionHandlingWorkflowController exceptionHandlingWorkflowController,
            IEnvironment environment,
            IAnalyticsSessionManager analyticsSessionManager)
        {
            _environment = Guard.ArgumentNotNull(environment, "environment");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");
            _sequenceController = Guard.ArgumentNotNull(sequenceController, "sequenceController");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _exceptionHandlingWorkflowController = Guard.ArgumentNotNull(exceptionHandlingWorkflowController, "exceptionHandlingWorkflowController");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _soundSystemSettings = Guard.ArgumentNotNull(soundSystemSettings, "soundSystemSettings");
            _auricalSettings = Guard.ArgumentNotNull(auricalSettings, "auricalSettings");
            _soundMixerService = Guard.ArgumentNotNull(soundMixerService, "soundMixerService");

            // Subscribed before any other state is built. These handlers run whenever the Aurical
            // device appears or disappears, for as long as the subscription lasts.
            _auricalSettings.AuricalAvailableEvent += OnAuricalAvailableEvent;
            _auricalSettings.AuricalNotAvailableEvent += OnAuricalNotAvailableEvent;

            // Assigned to the field, not the property, so the setter's side effects (clearing the
            // calibration flag and writing the global setting) do not run during construction.
            _useSurroundSoundSystem = globalSettings.IsSurroundSoundSystem;
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseSurroundSoundSystem");
            _initialUseSurroundSoundSystem = globalSettings.IsSurroundSoundSystem;

            SoundMixerSettings = _soundMixerService.Settings;
            SoundMixerServiceInfo = _soundMixerService.DeferredInitializationInfo;
            soundMixerService.InitializationFailed += OnSoundMixerServiceInitializationFailed;
            // Example: if the mixer is already initialized, IsDataRefreshRequired is false, so the
            // immediate handler call below skips the analytics call and the explicit
            // initialization. It then only subscribes to SettingsUpdated and builds the device
            // list.
            _soundMixerServiceInitializationDataRefresh = new DataRefresh
            {
                IsDataRefreshRequired = !_soundMixerService.IsInitialized
            };
            _soundMixerServiceInitializationDataRefresh.RefreshDataRequested += OnSoundMixerServiceInitializationDataRefreshRequested;
            if (_soundMixerService.IsInitialized)
            {
                OnSoundMixerServiceInitializationDataRefreshRequested(this, new EventArgs());
            }

            // Only Left1or2 and Left2 are offered for the left side, while the right side below
            // offers every enum value.
            var reducedEnum = new List<OutputTypeLeft>();
            foreach (OutputTypeLeft outputTypeLeft in EnumConversion<OutputTypeLeft>.Values)
            {
                if (outputTypeLeft == OutputTypeLeft.Left1or2 || outputTypeLeft == OutputTypeLeft.Left2)
                {
                    reducedEnum.Add(outputTypeLeft);
                }
            }

            AuricalOutputTypesLeft = new ListCollectionView<OutputTypeLeft?>(reducedEnum.ToArray())
            {
                Current = _soundSystemSettings.AuricalOutputTypeLeft
            };
            // The lambda reads Current from the view instead of the event arguments, so the
            // handler sees the selection after the change.
            AuricalOutputTypesLeft.CurrentChanged += (s, e) => OnLeftOutputTypeChanged(AuricalOutputTypesLeft.Current);

            var enumValuesRight = new List<OutputTypeRight>();
            foreach (OutputTypeRight outputTypeRight in EnumConversion<OutputTypeRight>.Values)
            {
                enumValuesRight.Add(outputTypeRight);
            }

            AuricalOutputTypesRight = new ListCollectionView<OutputTypeRight?>(enumValuesRight.ToArray())
            {
                Current = _soundSystemSettings.AuricalOutputTypeRight
            };
            AuricalOutputTypesRight.CurrentChanged += (s, e) => OnRightOutputTypeChanged(AuricalOutputTypesRight.Current);

            // Goes through the property setter, which calls SaveSoundSystemSettings. That method
            // reads AuricalOutputTypesLeft and AuricalOutputTypesRight, so both views must exist
            // before this line. _useAuricalOutputDevice is still false here, so the setter's own
            // Aurical write is skipped.
            AuricalVolume = _soundSystemSettings.AuricalVolume;

            _useAuricalOutputDevice = globalSettings.IsAuricalSoundOutputDevice;
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseAuricalOutputDevice");
            _initialUseAuricalOutputDevice = globalSettings.IsAuricalSoundOutputDevice;

            // The commands must exist before HasBroadbandCalibrationSeen is assigned below,
            // because that setter calls RaiseCanExecuteChanged on ContinueCommand and SaveCommand.
            ContinueCommand = new Command(ContinueCommandExecute, ContinueCommandCanExecute);
            PlayQuickCheckSoundCommand = new Command(PlayQuickCheckSoundCommandExecute);
            PlaySoundCommand = new Command<ISound>(PlaySoundCommandExecute);
            PlayBaseSoundCommand = new Command(PlayBaseSoundCommandExecute);
            SpectralCheckCommand = new Command(SpectralCheckCommandExecute);
            ShowSystemCalibrationCommand = new Command(ShowSystemCalibrationCommandExecute, ShowSystemCalibrationCommandCanExecute);
            CloseCommand = new Command(CloseCommandExecute);
            SaveCommand = new Command(SaveCommandExecute, SaveCommandCanExecute);
            CancelCommand = new Command(CancelCommandExecute);
            ShowHelpCommand = new Command(ShowHelpCommandExecute);

            // Example: an ApplicationVolume of 0.5, or a MasterVolume of 0.00005, makes the system
            // count as not calibratable.
            var soundSystemNotCalibratable = globalSettings.ApplicationVolume < 1.0d || _globalSettings.MasterVolume < 0.0001; // when volume or audioSessionVolume is too low the system is not calibratable
            // The setter also writes to the global settings, so a stored true becomes false when
            // the system is not calibratable. The value can only be true here when the global flag
            // is already true, so no new calibration date is stamped.
            HasBroadbandCalibrationSeen = globalSettings.HasBroadbandCalibrationSeen && !soundSystemNotCalibratable;
            _initialHasBroadbandCalibrationSeen = HasBroadbandCalibrationSeen;
            // Forced to true on every construction, and the setter writes that value into the
            // global settings.
            HasSpectralCheckSeen = true;

            InitializeSounds(globalSettings, soundSystemCalibrationFactory);

            // Starts as valid. Only OnAuricalNotAvailableEvent sets it to false, and EnableAurical
            // sets it back to true.
            AuricalSettingsValid = true;
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "AuricalSettingsValid");
        }

        /// <summary>
        /// Opens the manual in the current UI language, for example "de" gives the file name ending
        /// in "_de.pdf". If starting that file throws for any reason, the English manual is tried.
        /// A second failure is reported through the exception workflow with the given resource key.
        /// </summary>
        private void ShowHelpCommandExecute(object obj)
        {
            string helpFolder = _environment.ApplicationHelpDirectory;
            var helpFileName = "PhonemePerceptionTestUserManual_" + _globalSettings.Language.TwoLetterISOLanguageName + ".pdf";
            
            try
            {
                Process.Start(Path.Combine(helpFolder, helpFileName));
            }
            catch (Exception)
            {
                helpFileName = "PhonemePerceptionTestUserManual_en.pdf";
                try
                {
                    Process.Start(Path.Combine(helpFolder, helpFileName));
                }
                catch (Exception e2)
                {
                    _exceptionHandlingWorkflowController.ShowMessageWithInfo(e2, "PhonemeTest.UserInterface.General.Workflows.ExceptionAdobeInfo");
                }
            }
        }

        /// <summary>
        /// Playback is stopped before the rollback so that no sound keeps playing after the view
        /// switch. RestoreSettings lets the mixer revert the device and volume changes on its own
        /// side.
        /// </summary>
        private void CancelCommandExecute(object obj)
        {
            _sequenceController.StopPlayingSequence();
            IsSoundPlaying = false;
            // On Cancel the stored flag, the device, surround and mixer settings are rolled back
            // to their values from when the screen opened.
            _globalSettings.HasBroadbandCalibrationSeen = _initialHasBroadbandCalibrationSeen;
            RestoreSoundSystemSetting();
            _viewsController.ShowView(ViewType.SessionManagament);
        }

        public IGlobalSettings GlobalSettings
        {
            get { return _globalSettings; }
        }

        public ISoundMixerSettings SoundMixerSettings { get; private set; }
        public IDeferredInitializationInfo SoundMixerServiceInfo { get; private set; }
        public Command ContinueCommand { get; private set; }
        public Command SaveCommand { get; private set; }
        public Command CancelCommand { get; private set; }
        public Command PlayQuickCheckSoundCommand { get; private set; }
        public Command<ISound> PlaySoundCommand { get; private set; }
        public Command PlayBaseSoundCommand { get; private set; }
        public Command SpectralCheckCommand { get; private set; }
        public Command ShowSystemCalibrationCommand { get; private set; }
        public Command CloseCommand { get; private set; }
        public Command ShowHelpCommand { get; private set; }

        public List<ISound> AvailableSounds { get; private set; }

        /// <summary>
        /// The calibration flag is cleared even when the same value is assigned again. The value is
        /// written straight into the global settings, and Cancel reverts it.
        /// </summary>
        public bool UseSurroundSoundSystem
        {
            get { return _useSurroundSoundSystem; }
            set
            {
                ShowUserInformationAndResetHaveSeen();
                PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _useSurroundSoundSystem, value, this, "UseSurroundSoundSystem");
                _globalSettings.IsSurroundSoundSystem = _useSurroundSoundSystem;
            }
        }

        /// <summary>
        /// Example: Aurical is initially off and the user checks the box, so the device is enabled.
        /// If the user then unchecks it, _enableAuricalRequested is already true, so IsEnabled is
        /// set to false. When the box is unchecked without any earlier check or request, the
        /// Aurical device is not touched. If the mixer is not initialized, only the request is
        /// recorded, and EnableAurical applies the current checkbox value later.
        /// </summary>
        public bool UseAuricalOutputDevice
        {
            get { return _useAuricalOutputDevice; }
            set
            {
                ShowUserInformationAndResetHaveSeen();
                PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _useAuricalOutputDevice, value, this, "UseAuricalOutputDevice");
                _globalSettings.IsAuricalSoundOutputDevice = _useAuricalOutputDevice;
                SaveSoundSystemSettings();
                if (_useAuricalOutputDevice || _initialUseAuricalOutputDevice || _enableAuricalRequested) // initial needed to make sure that if uses clicked the check and then uncheck that the operation is rolled back in the right way
                {
                    _enableAuricalRequested = true; // This will remember the intention of the user until all data are loaded and timers started
                    if (_soundMixerService.IsInitialized)
                    {
                        _auricalSettings.IsEnabled = _useAuricalOutputDevice;
                    }
                }
            }
        }

        public IDataRefresh SoundMixerServiceInitializationDataRefresh
        {
            get { return _soundMixerServiceInitializationDataRefresh; }
        }

        public ICollectionView<string> AudioDeviceList { get; private set; }

        /// <summary>
        /// Always raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool IsSoundPlaying
        {
            get { return _isSoundPlaying; }
            set
            {
                _isSoundPlaying = value; 
                PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "IsSoundPlaying");
            }
        }

        /// <summary>
        /// The date is stamped only on a transition of the global flag from false to true. Setting
        /// true again while the global flag is already true keeps the earlier date. Save and
        /// Continue both return this flag from CanExecute, so both are re-queried.
        /// </summary>
        public bool HasBroadbandCalibrationSeen
        {
            get { return _hasBroadbandCalibrationSeen; }
            set
            {
                if (value && !_globalSettings.HasBroadbandCalibrationSeen)
                {
                    _globalSettings.DateOfLastCalibration = DateTime.Now.ToShortDateString(); // store calibrated date
                }
                _hasBroadbandCalibrationSeen = value;
                PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "HasBroadbandCalibrationSeen");
                // The flag is mirrored into the global settings at once, not only on Save, so
                // Cancel writes back its value from when the screen opened.
                _globalSettings.HasBroadbandCalibrationSeen = _hasBroadbandCalibrationSeen;
                ContinueCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Written straight into the global settings as well as raising the notification and
        /// re-querying both commands.
        /// </summary>
        public bool HasSpectralCheckSeen
        {
            get { return _hasSpectralCheckSeen; }
            set
            {
                _hasSpectralCheckSeen = value; 
                PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "HasSpectralCheckSeen");
                _globalSettings.HasSpectralCheckSeen = _hasSpectralCheckSeen;
                ContinueCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// SaveSoundSystemSettings writes the volume through this property, so a replacement
        /// instance receives later volume writes. The event subscriptions made in the constructor
        /// stay on the instance that was passed in.
        /// </summary>
        public IAuricalSettings AuricalSettings
        {
            get { return _auricalSettings; }
            set { _auricalSettings = value; }
        }

        public bool AuricalSettingsValid { get; private set; }

        /// <summary>
        /// The device receives the value here only while Aurical is in use. SaveSoundSystemSettings
        /// then stores it in the sound-system settings and writes it to AuricalSettings as well.
        /// </summary>
        public double AuricalVolume
        {
            get { return _auricalVolume; }
            set
            {
                _auricalVolume = value;
                if (UseAuricalOutputDevice)
                {
                    _auricalSettings.AuricalVolume = _auricalVolume;
                }
                SaveSoundSystemSettings();
            }
        }

        public ICollectionView<OutputTypeLeft?> AuricalOutputTypesLeft { get; private set; }
        public ICollectionView<OutputTypeRight?> AuricalOutputTypesRight { get; private set; }

        /// <summary>
        /// Writes to the mixer settings immediately. The global MasterVolume is copied only on Save
        /// by SaveGlobalSettings, and Cancel relies on the mixer's RestoreSettings to revert it.
        /// </summary>
        public double SliderMasterVolume
        {
            get { return SoundMixerSettings.MasterVolume; }
            set
            {
                SoundMixerSettings.MasterVolume = value;
                PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "SliderMasterVolume");
                ShowUserInformationAndResetHaveSeen();
            }
        }

        /// <summary>
        /// Checks the Windows system folder for sndvol.exe first, then sndvol32.exe. It returns
        /// null when neither exists, which disables ShowSystemCalibrationCommand. The file system
        /// is checked on every read.
        /// </summary>
        private string SystemCalibrationPath
        {
            get
            {
                string systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\sndvol.exe";
                if (File.Exists(systemPath))
                {
                    return systemPath;
                }
                else
                {
                    systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\sndvol32.exe";
                    if (File.Exists(systemPath))
                    {
                        return systemPath;
                    }
                }

                return null;
            }
        }

        private bool SaveCommandCanExecute(object arg)
        {
            return HasBroadbandCalibrationSeen;
        }

        /// <summary>
        /// Also reached through ContinueCommand, so Save and Continue behave the same.
        /// </summary>
        private void SaveCommandExecute(object obj)
        {
            _sequenceController.StopPlayingSequence();
            IsSoundPlaying = false;
            SaveSettings();
            _viewsController.ShowView(ViewType.SessionManagament);
        }

        private void SaveSettings()
        {
            SaveGlobalSettings();
            SaveSoundSystemSettings();
        }

        /// <summary>
        /// Copies the mixer's device id and volumes into the global settings. The next construction
        /// bases its calibratable check on these stored volumes.
        /// </summary>
        private void SaveGlobalSettings()
        {
            _globalSettings.IsSurroundSoundSystem = _useSurroundSoundSystem;
            _globalSettings.IsAuricalSoundOutputDevice = _useAuricalOutputDevice;
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseSurroundSoundSystem");
            _globalSettings.AudioDeviceId = SoundMixerSettings.AudioDeviceId;
            _globalSettings.MasterVolume = SoundMixerSettings.MasterVolume;
            _globalSettings.ApplicationVolume = SoundMixerSettings.ApplicationVolume;
        }

        /// <summary>
        /// A null selection in either output-type view leaves the stored value for that side
        /// unchanged. The notification makes the bound checkbox re-read its state.
        /// </summary>
        private void SaveSoundSystemSettings()
        {
            _soundSystemSettings.AuricalVolume = AuricalVolume;
            AuricalSettings.AuricalVolume = AuricalVolume;

            if (AuricalOutputTypesLeft.Current != null)
            {
                _soundSystemSettings.AuricalOutputTypeLeft = AuricalOutputTypesLeft.Current.Value;
            }

            if (AuricalOutputTypesRight.Current != null)
            {
                _soundSystemSettings.AuricalOutputTypeRight = AuricalOutputTypesRight.Current.Value;
            }

            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseAuricalOutputDevice");
        }

        /// <summary>
        /// Restores only the values snapshotted at construction and then asks the mixer to revert
        /// its own settings.
        /// </summary>
        private void RestoreSoundSystemSetting()
        {
            _globalSettings.IsSurroundSoundSystem = _initialUseSurroundSoundSystem;
            _globalSettings.IsAuricalSoundOutputDevice = _initialUseAuricalOutputDevice;

            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseSurroundSoundSystem");
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseAuricalOutputDevice");

            _soundMixerService.RestoreSettings();

        }

        /// <summary>
        /// When the mixer is not ready, the request is only remembered, and the refresh handler
        /// calls EnableAurical after initialization.
        /// </summary>
        private void OnAuricalAvailableEvent(object sender, EventArgs e)
        {
            if (_soundMixerService.IsInitialized)
            {
                EnableAurical();
            }
            else
            {
                _enableAuricalRequested = true;
            }
        }

        /// <summary>
        /// Pushes the view model's current state to the Aurical settings. IsEnabled follows the
        /// checkbox, so this disables the device when the box is unchecked.
        /// </summary>
        private void EnableAurical()
        {
            AuricalSettingsValid = true;
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "AuricalSettingsValid");
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "UseAuricalOutputDevice");
            _auricalSettings.IsEnabled = _useAuricalOutputDevice;
            _auricalSettings.AuricalVolume = AuricalVolume;
            if (AuricalOutputTypesRight.Current != null)
            {
                _auricalSettings.AuricalOutputTypeRight = AuricalOutputTypesRight.Current.Value;
            }

            if (AuricalOutputTypesLeft.Current != null)
            {
                _auricalSettings.AuricalOutputTypeLeft = AuricalOutputTypesLeft.Current.Value;
            }

            SaveSoundSystemSettings();
        }

        /// <summary>
        /// Assigning the property runs its setter, which clears the calibration flag. Through the
        /// setter's condition it may also set IsEnabled to false.
        /// </summary>
        private void OnAuricalNotAvailableEvent(object sender, EventArgs e)
        {
            AuricalSettingsValid = false;
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "AuricalSettingsValid");
            UseAuricalOutputDevice = false;
            SaveSoundSystemSettings();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private bool ShowSystemCalibrationCommandCanExecute(object arg)
        {
            return SystemCalibrationPath != null;
        }

        /// <summary>
        /// Re-checks the path because the command can be invoked without CanExecute having been
        /// queried again. The path is then resolved a second time for the start.
        /// </summary>
        private void ShowSystemCalibrationCommandExecute(object obj)
        {
            if (!ShowSystemCalibrationCommandCanExecute(null))
            {
                return;
            }

            var info = new ProcessStartInfo(SystemCalibrationPath);
            Process.Start(info);
        }

        private void PlayBaseSoundCommandExecute(object commandParameter)
        {
            StartStopPlayingSound(_broadbandSound);
        }

        /// <summary>
        /// Stops any running sound before showing the calibration overlay.
        /// </summary>
        private void SpectralCheckCommandExecute(object commandParameter)
        {
            if (IsSoundPlaying)
            {
                _sequenceController.StopPlayingSequence();
                IsSoundPlaying = false;
            }
            _viewsController.ShowOverlay(OverlayType.Calibration);
        }

        private void CloseCommandExecute(object obj)
        {
            _viewsController.HideCalibrationOverlay();
            if (IsSoundPlaying)
            {
                _sequenceController.StopPlayingSequence();
                IsSoundPlaying = false;
            }
        }

        /// <summary>
        /// The cast requires Sounds to be a List&lt;ISound&gt; at runtime, and First requires at
        /// least one sound. The broadband sound is the first entry, and the ISTS sound is found by
        /// type. Both are removed from the list returned by the calibration object, so
        /// AvailableSounds holds the remaining sounds. Without an ISTS sound, Find yields null and
        /// _istsSound stays null.
        /// </summary>
        private void InitializeSounds(IGlobalSettings globalSettings, ISoundSystemCalibrationFactory soundSystemCalibrationFactory)
        {
            ISoundSystemCalibration soundSystemCalibration = soundSystemCalibrationFactory.CreateNew(globalSettings.MaxSystemOutput);
            AvailableSounds = (List<ISound>)soundSystemCalibration.Sounds;
            _broadbandSound = AvailableSounds.First();
            AvailableSounds.Remove(_broadbandSound);
            _istsSound = AvailableSounds.Find(sound => sound.SoundType == SoundType.ISTS);
            AvailableSounds.Remove(_istsSound);
        }

        private bool ContinueCommandCanExecute(object arg)
        {
            return HasBroadbandCalibrationSeen;
        }

        private void ContinueCommandExecute(object parameter)
        {
            SaveCommandExecute(null);
        }

        private void PlayQuickCheckSoundCommandExecute(object parameter)
        {
            StartStopPlayingSound(_istsSound);
        }

        private void PlaySoundCommandExecute(ISound soundToPlay)
        {
            StartStopPlayingSound(soundToPlay);
        }

        /// <summary>
        /// Trace: with nothing playing, the sound is selected and started. Pressing the same sound
        /// again skips the first block, and because PlayingStimulus is set, the sound is stopped.
        /// Pressing a different sound while one plays stops the old one first; if PlayingStimulus
        /// is then null, the new one starts.
        /// </summary>
        private void StartStopPlayingSound(ISound selectedSound)
        {
            // If another control is playing - stop first
            if (_sequenceController.PlayingStimulus != null && _sequenceController.PlayingSound != selectedSound)  
            {
                _sequenceController.StopPlayingSequence();
                IsSoundPlaying = false;
            }


            _sequenceController.SelectStimulus(selectedSound);
           
            if (_sequenceController.PlayingStimulus == null)
            {
                _sequenceController.StartPlayingSequence();
                // The sound type and frequency are recorded as strings for analytics only when
                // playback starts.
                _analyticsSessionManager.CalibrationSoundPlayed(selectedSound.SoundType.ToString(), selectedSound.SoundTypeFrequency.ToString());
                IsSoundPlaying = true;
            }
            else
            {
                _sequenceController.StopPlayingSequence();
                IsSoundPlaying = false;
            }
        }

        /// <summary>
        /// A null selection falls back to Left2 for the device. SaveSoundSystemSettings skips null,
        /// so the stored setting keeps its previous value.
        /// </summary>
        private void OnLeftOutputTypeChanged(OutputTypeLeft? current)
        {
            var typeLeft = current ?? OutputTypeLeft.Left2;

            if (UseAuricalOutputDevice)
            {
                _auricalSettings.AuricalOutputTypeLeft = typeLeft;
            }
            SaveSoundSystemSettings();
        }

        /// <summary>
        /// Same rule as the left side, with Right2 as the fallback.
        /// </summary>
        private void OnRightOutputTypeChanged(OutputTypeRight? current)
        {
             var typeRight = current ?? OutputTypeRight.Right2;
            
            if (UseAuricalOutputDevice)
            {
                _auricalSettings.AuricalOutputTypeRight = typeRight;
            }
            SaveSoundSystemSettings();
        }

        /// <summary>
        /// The first call with the flag set records the application start once, then clears the
        /// flag. If the mixer is still uninitialized, explicit initialization is attempted, its
        /// settings are applied, and a pending Aurical request is replayed. The device list and the
        /// SettingsUpdated subscription are set up only once the mixer reports it is initialized.
        /// </summary>
        private void OnSoundMixerServiceInitializationDataRefreshRequested(object sender, EventArgs e)
        {
            if (_soundMixerServiceInitializationDataRefresh.IsDataRefreshRequired)
            {
                _soundMixerServiceInitializationDataRefresh.IsDataRefreshRequired = false;
                _analyticsSessionManager.ApplicationStarted();
            }

            if (!_soundMixerService.IsInitialized)
            {
                _soundMixerService.TryToInitializeExplicit();
                _soundMixerService.ApplySettings();
                if (_enableAuricalRequested)  // This code ensures that the command Use Aurical outputdevice is executed after the SoundMixed is iniatilized
                {
                    EnableAurical();   // and that the user do not experience any delays with the aurical 
                }
            }
            if (_soundMixerService.IsInitialized)
            {
                _soundMixerService.SettingsUpdated += OnSoundMixerServiceSettingsUpdated;
                InitializeAudioDeviceList();
                
            }
        }

        /// <summary>
        /// Clearing the flag disables Save and Continue through their CanExecute checks.
        /// </summary>
        private void OnSoundMixerServiceInitializationFailed(object sender, EventArgs e)
        {
            HasBroadbandCalibrationSeen = false;
        }

        /// <summary>
        /// The handler is detached from the old view before it is replaced, so the discarded view
        /// no longer reacts. The initial selection is set only when the device name is in the list.
        /// The handler is attached after that, so the initial selection does not clear the
        /// calibration flag.
        /// </summary>
        private void InitializeAudioDeviceList()
        {
            if (AudioDeviceList != null)
            {
                AudioDeviceList.CurrentChanged -= AudioDeviceListCurrentChanged;
            }
            AudioDeviceList = new ListCollectionView<string>(_soundMixerService.GetOutputAudioDevicesNames().ToArray());
            _initialAudioDevice = _soundMixerService.GetSelectedOutputAudioDeviceName();
            if (AudioDeviceList.Contains(_initialAudioDevice))
            {
                AudioDeviceList.Current = _initialAudioDevice;
            }
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "AudioDeviceList");
            AudioDeviceList.CurrentChanged += AudioDeviceListCurrentChanged;
        }

        /// <summary>
        /// Any user selection clears the calibration flag. The mixer is only asked to switch when
        /// the selected name differs from the current device.
        /// </summary>
        private void AudioDeviceListCurrentChanged(object sender, EventArgs e)
        {
            ShowUserInformationAndResetHaveSeen();
            if (_soundMixerService.GetSelectedOutputAudioDeviceName() != AudioDeviceList.Current)
            {
                _soundMixerService.SelectAudioDevice(AudioDeviceList.Current);
            }
        }

        private void ShowUserInformationAndResetHaveSeen()
        {
            HasBroadbandCalibrationSeen = false;
        }

        /// <summary>
        /// A settings change in the mixer rebuilds the device list and refreshes the bound
        /// master-volume slider.
        /// </summary>
        private void OnSoundMixerServiceSettingsUpdated(object sender, EventArgs e)
        {
            InitializeAudioDeviceList();
            PropertyChangedEventHandlerExtensions.Notify(PropertyChanged, this, "SliderMasterVolume");
        }


        /// <summary>
        /// Removes the handlers registered with the Aurical settings, the refresh object, the mixer
        /// and the device list.
        /// </summary>
        private void CloseView()
        {
            _auricalSettings.AuricalAvailableEvent -= OnAuricalAvailableEvent;
            _auricalSettings.AuricalNotAvailableEvent -= OnAuricalNotAvailableEvent;
            _soundMixerServiceInitializationDataRefresh.RefreshDataRequested -= OnSoundMixerServiceInitializationDataRefreshRequested;
            AuricalOutputTypesLeft.CurrentChanged -= (s, e) => OnLeftOutputTypeChanged(AuricalOutputTypesLeft.Current);
            AuricalOutputTypesRight.CurrentChanged -= (s, e) => OnRightOutputTypeChanged(AuricalOutputTypesRight.Current);
            _soundMixerService.SettingsUpdated -= OnSoundMixerServiceSettingsUpdated;
            AudioDeviceList.CurrentChanged -= AudioDeviceListCurrentChanged;
        }
        
    }

}
