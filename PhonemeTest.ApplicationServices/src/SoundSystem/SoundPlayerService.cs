/*
 * Plays sounds, phonemes and logatomes as wav files through the sound mixer service. Each file
 * name comes from the item plus a '_soft' suffix at quiet levels and a '_51' suffix for surround
 * output, and each play gets an attenuation derived from the global settings and the dB level. For
 * phonemes and logatomes two dispatcher timers act as watchdogs: one replays once if no completion
 * arrives within 2 s and then gives up, the other stands in for playback when the level is zero or
 * no output device is selected. Level, suffix and environment are static, so all instances share
 * them.
 */
using Norlebex.Core;
using Norlebex.Core.Collections;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using System.IO;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
    public class SoundPlayerService : ISoundPlayerService
    {
        /// <summary>
        /// Threshold in dB: at or below it the '_soft' files are chosen and CalculateAttenuation
        /// subtracts a further 45; above it the normal files play.
        /// </summary>
        private const int DbSoftLevel = 45;

        #region CONSTANTS

        private const int MaxVolumeAttenuation = -10000;
        private const int MinVolumeAttenuation = 0;
        
        #endregion

        #region FIELDS

        /// <summary>
        /// Watchdog for real playback, armed for 2000 ms after each phoneme or logatome play and
        /// stopped when the mixer reports completion.
        /// </summary>
        private readonly DispatcherTimer _playTimeoutTimer;
        /// <summary>
        /// Stands in for playback when nothing is actually played; its tick after 600 ms raises
        /// PlayFinished as if the file had ended.
        /// </summary>
        private readonly DispatcherTimer _playEmptyTimeoutTimer;

        /// <summary>
        /// Path of the file now playing, empty when idle; replays, Repeat.Forever and settings
        /// changes reuse it.
        /// </summary>
        private string _actFile;

        private readonly IGlobalSettings _globalSettings;
        private readonly ILogService _logService;
        private readonly ISoundMixerService _soundMixerService;
        
        /// <summary>
        /// True once the watchdog has used its single retry for the current play.
        /// </summary>
        private bool _isReplay;
        /// <summary>
        /// Static, so a level set through one instance changes file choice and attenuation for
        /// every instance.
        /// </summary>
        private static int _dBLevel;
        private static string _soundSystemType;
        private static IEnvironment _environment;
        
        #endregion

        #region CONSTRUCTION

        public SoundPlayerService([LogServiceName]ILogService logService,
                                  IGlobalSettings globalSettings,
                                  IEnvironment environment,
                                  ISoundMixerService soundMixerService)
        {
            Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _soundMixerService = Guard.ArgumentNotNull(soundMixerService, "soundMixerService");

            _globalSettings.PropertyChanged += OnGlobalSettingsPropertyChanged;
            _soundMixerService.PlayFinished += OnPlayFinished;

            _soundSystemType = _globalSettings.IsSurroundSoundSystem ? "_51" : "";
               
            // Both timers start disabled and are armed only by the play methods; their ticks run
            // on the dispatcher of the thread that builds this service.
            _playTimeoutTimer = new DispatcherTimer(DispatcherPriority.Normal);
            _playTimeoutTimer.IsEnabled = false;
            _playTimeoutTimer.Tick += OnPlayTimeoutTimerTick;

            _playEmptyTimeoutTimer = new DispatcherTimer(DispatcherPriority.Normal);
            _playEmptyTimeoutTimer.IsEnabled = false;
            _playEmptyTimeoutTimer.Tick += OnPlayEmptyTimeoutTimerTick;
            _isReplay = false;

            _actFile = string.Empty;
        }

        #endregion

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Plays without watchdog, without sound card check and always from the normal file, so
        /// only the mixer's own completion ends it.
        /// </summary>
        public void PlaySound(SoundType sound)
        {
            _actFile = GetSoundFile(sound);
           
            _logService.DebugFormat("Play sound: '{0}' (before)", _actFile);

            _soundMixerService.PlaySound(_actFile, CalculateAttenuation(), false);

            _logService.DebugFormat("Play sound: '{0}' (after)", _actFile);
        }

        public void PlayPhoneme(PhonemeType phoneme)
        {
            _actFile = GetPhonemeFile(phoneme);

            if (_dBLevel == 0)
            {
                _logService.DebugFormat("Start Timeout for playing empty phoneme");
                _playEmptyTimeoutTimer.Interval = TimeSpan.FromMilliseconds(600);
                _playEmptyTimeoutTimer.IsEnabled = true;
            }
            else if (!GetIsSoundCardAvailable)
            {
                _logService.DebugFormat("Start Timeout for dummy play (no sound card)");
                _playEmptyTimeoutTimer.Interval = TimeSpan.FromMilliseconds(600);
                _playEmptyTimeoutTimer.IsEnabled = true;
            }
            else
            {
                _logService.DebugFormat("Play phoneme: '{0}' (before)", _actFile);

                _soundMixerService.PlaySound(_actFile, CalculateAttenuation(), false);
            
                _logService.DebugFormat("Play phoneme: '{0}' (after)", _actFile);

                _playTimeoutTimer.Interval = TimeSpan.FromMilliseconds(2000);
                _playTimeoutTimer.IsEnabled = true;
            }
            _isReplay = false;
        }

        public void PlayLogatome(LogatomeType logatome)
        {
            _actFile = GetLogatomeFile(logatome);

            if (!GetIsSoundCardAvailable)
            {
                _logService.DebugFormat("Timeout for dummy phoneme (no sound card)");
                _playEmptyTimeoutTimer.Interval = TimeSpan.FromMilliseconds(600);
                _playEmptyTimeoutTimer.IsEnabled = true;
            }
            else
            {
                _logService.DebugFormat("Play logatome: '{0}' (before)", _actFile);
                
                _soundMixerService.PlaySound(_actFile, CalculateAttenuation(), false);

                _logService.DebugFormat("Play logatome: '{0}' (after)", _actFile);

                _playTimeoutTimer.Interval = TimeSpan.FromMilliseconds(2000);
                _playTimeoutTimer.IsEnabled = true;
            }
            _isReplay = false;
        }

        /// <summary>
        /// With the file cleared, a later settings change has nothing to restart; Stop raises no
        /// PlayFinished.
        /// </summary>
        public void Stop()
        {
            _actFile = string.Empty;
            _playTimeoutTimer.IsEnabled = false;
            _playEmptyTimeoutTimer.IsEnabled = false;
            
            _logService.DebugFormat("Stop Playing (before)");
            _soundMixerService.StopSound();
            _logService.DebugFormat("Stop Playing (after)");
        }

        public int DbLevel
        {
            get { return _dBLevel; }
            // The new level is used from the next play on, for both file choice and attenuation.
            set
            {
                _dBLevel = value;
                CalculateAttenuation();
            }
        }

        public Repeat Repeat
        {
            get;
            set;
        }

        public event EventHandler PlayFinished;

        #endregion

        #region PRIVATE FUNCTIONS

        private static string SoundFilesDir
        {
            get { return _environment.SoundFilesDirectory; }
        }

        /// <summary>
        /// Example: above 45 dB a value X gives 'X.wav', or 'X_51.wav' on surround; at 45 or below
        /// it gives 'X_soft.wav' or 'X_soft_51.wav', inside the sound files directory.
        /// </summary>
        private static string GetLogatomeFile(LogatomeType logatomeType)
        {
            if (_dBLevel > DbSoftLevel)
                return Path.Combine(SoundFilesDir, Format.Invariant("{0}" + _soundSystemType + ".wav", logatomeType));
            else
                return Path.Combine(SoundFilesDir, Format.Invariant("{0}_soft" + _soundSystemType + ".wav", logatomeType));
        }

        private static string GetPhonemeFile(PhonemeType phonemeType)
        {
            if (_dBLevel > DbSoftLevel)
                return Path.Combine(SoundFilesDir, Format.Invariant("{0}" + _soundSystemType + ".wav", phonemeType));
            else
                return Path.Combine(SoundFilesDir, Format.Invariant("{0}_soft" + _soundSystemType + ".wav", phonemeType));
        }

        private static string GetSoundFile(SoundType soundType)
        {
            return Path.Combine(SoundFilesDir, Format.Invariant("{0}" + _soundSystemType + ".wav", soundType));
        }

        /// <summary>
        /// Example: MaxSystemOutput 100, ApplicationAttenuation 5, level 60: 100+5-60 = 45, times
        /// -100 = -4500. Level 40: 100+5-40-45 = 20, giving -2000. A level above the available
        /// output gives a positive product, clamped to 0; results below -10000 are clamped to
        /// -10000.
        /// </summary>
        private int CalculateAttenuation()
        {
            // The application attenuation counts only when the output device is not aurical.
            var devAtt = !_globalSettings.IsAuricalSoundOutputDevice ? _globalSettings.ApplicationAttenuation : 0;

            var attenuation = _globalSettings.MaxSystemOutput + devAtt - DbLevel;
            if (DbLevel <= DbSoftLevel)
                {
                    //Subtract 45 for Soft-Sound-Files
                    attenuation -= DbSoftLevel;
                }
            //Windows sound processing is operating in decibel
            //Value range [-infin, 0] and values are in hundreds (-10000, +0)
            //Correct Input Attenuation (dB-Value) into Windwows dB Attenuation
            attenuation = attenuation * -100;
            attenuation = attenuation > 0 ? 0 : attenuation;
            attenuation = attenuation < MaxVolumeAttenuation ? MaxVolumeAttenuation : attenuation;

            return attenuation;
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Both watchdogs stop. Under Forever the file restarts without re-arming the watchdog;
        /// otherwise the file is cleared so settings changes will not restart it.
        /// </summary>
        private void OnPlayFinished(object sender, EventArgs e)
        {
            _playTimeoutTimer.IsEnabled = false;
            _playEmptyTimeoutTimer.IsEnabled = false;

            // With Repeat.Forever the sound is started again, yet PlayFinished is still raised for
            // this pass.
            if (this.Repeat == ApplicationServices.SoundSystem.Repeat.Forever)
            {
                //repeated play -> sound should be played again
                _soundMixerService.PlaySound(_actFile, CalculateAttenuation(), false);
                _logService.DebugFormat("Play again");
            }
            else
            {
                _actFile = string.Empty;
            }

            PlayFinished.Notify(this, EventArgs.Empty);
        }

        private void OnGlobalSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _soundSystemType = _globalSettings.IsSurroundSoundSystem ? "_51" : "";

            CalculateAttenuation();

            if (_actFile.Contains("_51") && string.IsNullOrEmpty(_soundSystemType))
            {
                _actFile = _actFile.Replace("_51", "");
            }
            else if (!string.IsNullOrEmpty(_actFile) && !_actFile.Contains("_51") && _soundSystemType == "_51")
            {
                _actFile = _actFile.Insert(_actFile.Length - 4, "_51");

            }
            
                if (!string.IsNullOrEmpty(_actFile) && !_playEmptyTimeoutTimer.IsEnabled)
                {
                    _soundMixerService.PlaySound(_actFile, CalculateAttenuation(), false);
                }
        }

        /// <summary>
        /// Reached when no completion arrived within 2000 ms: the first tick replays once and
        /// re-arms, the second gives up and raises PlayFinished itself.
        /// </summary>
        private void OnPlayTimeoutTimerTick(object sender, EventArgs e)
        {
            if (!_isReplay)
            {
                _logService.DebugFormat("OnPlayTimeoutTimerTick: Play one more time.");

                _soundMixerService.PlaySound(_actFile, CalculateAttenuation(), false);

                _playTimeoutTimer.Interval = TimeSpan.FromMilliseconds(2000);
                _playTimeoutTimer.IsEnabled = true;
                _isReplay = true;

                _logService.DebugFormat("OnPlayTimeoutTimerTick: Start timeout again.");
            }
            else
            {
                //Play Sound already played second time => OnPlayFinished will not be called!
                _isReplay = false;

                _logService.DebugFormat("OnPlayTimeoutTimerTick: Play failed twice.");

                _playTimeoutTimer.IsEnabled = false;
                Stop();
                PlayFinished.Notify(this, EventArgs.Empty);

                _logService.DebugFormat("OnPlayTimeoutTimerTick: Fire PlayFinished notification.");
            }
        }

        private void OnPlayEmptyTimeoutTimerTick(object sender, EventArgs e)
        {
            _isReplay = false;
            _playEmptyTimeoutTimer.IsEnabled = false;
            _actFile = string.Empty;
            PlayFinished.Notify(this, EventArgs.Empty);

            _logService.DebugFormat("Stop Timeout for playing empty/dummy");
        }

        /// <summary>
        /// A sound card counts as present when the mixer service reports a non-empty selected
        /// output device name.
        /// </summary>
        private bool GetIsSoundCardAvailable
        {
            get { return !_soundMixerService.GetSelectedOutputAudioDeviceName().IsNullOrEmpty(); }
        }

        #endregion
    }
}
