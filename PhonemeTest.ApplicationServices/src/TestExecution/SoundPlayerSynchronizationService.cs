/*
 * Connects the registered sequence controllers to one shared sound player. Registering a
 * controller subscribes to its PlayingStimulusChanged event. On each change the sender becomes the
 * active controller, and its stimulus is routed by type to a play method that stops the player,
 * sets the level and repeat mode, and then starts the sound. When the player raises PlayFinished,
 * StimulusPlayed is called on the active controller, which lets that controller schedule its next
 * step.
 */
using System;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    public class SoundPlayerSynchronizationService : ISoundPlayerSynchronizationService
    {
        private readonly ILogService _logService;
        private readonly ISoundPlayerService _soundPlayerService;
        /// <summary>
        /// A controller registered twice is subscribed twice, so each of its stimulus changes is
        /// handled twice.
        /// </summary>
        private readonly List<ISequenceController> _sequenceControllers = new List<ISequenceController>();
        /// <summary>
        /// The controller whose stimulus changed last, including a change to null; PlayFinished is
        /// passed on to this controller only.
        /// </summary>
        private ISequenceController _activeController;

        public SoundPlayerSynchronizationService([LogServiceName] ILogService logService, ISoundPlayerService soundPlayerService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _soundPlayerService = soundPlayerService;
            _soundPlayerService.PlayFinished += OnPlayFinished;
        }

        #region Implementation of ISoundPlayerSynchronizationService

        /// <summary>
        /// Registers the sequence controller.
        /// </summary>
        /// <param name="sequenceController">The sequence controller.</param>
        public void RegisterSequenceController(ISequenceController sequenceController)
        {
            _sequenceControllers.Add(sequenceController);
            sequenceController.PlayingStimulusChanged += OnPlayingStimulusChanged;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Plays the sound at level 0 with no repeat, whatever level the stimulus carries.
        /// </summary>
        private void PlayDummySoundStimulus(ISoundStimulus stimulus)
        {
            _soundPlayerService.Stop();
            _soundPlayerService.DbLevel = 0;
            _soundPlayerService.Repeat = Repeat.NoRepeat;
            _soundPlayerService.PlaySound(stimulus.SoundType);
        }
        private void PlaySoundStimulus(ISoundStimulus stimulus)
        {
            _soundPlayerService.Stop();
            // A null level leaves the player's previous DbLevel in effect; the phoneme and
            // logatome paths keep the same rule.
            if (stimulus.VolumeLevel != null)
            {
                _soundPlayerService.DbLevel = stimulus.VolumeLevel.Value;
            }
            // Only the normal sound stimulus uses Repeat.Forever; phonemes and logatomes play
            // once.
            _soundPlayerService.Repeat = Repeat.Forever;
            _soundPlayerService.PlaySound(stimulus.SoundType);
        }

        private void PlayPhonemeStimulus(IPhonemeStimulus stimulus)
        {
            _soundPlayerService.Stop();
            if (stimulus.VolumeLevel != null)
            {
                _soundPlayerService.DbLevel = stimulus.VolumeLevel.Value;
            }
            _soundPlayerService.Repeat = Repeat.NoRepeat;
            _soundPlayerService.PlayPhoneme(stimulus.PhonemeType);
        }

        private void PlayLogatomeStimulus(ILogatomeStimulus stimulus)
        {
            _soundPlayerService.Stop();
            if (stimulus.VolumeLevel != null)
            {
                _soundPlayerService.DbLevel = stimulus.VolumeLevel.Value;
            }
            _soundPlayerService.Repeat = Repeat.NoRepeat;
            _soundPlayerService.PlayLogatome(stimulus.LogatomeType);
        }

        #endregion

        #region Event handler

        private void OnPlayingStimulusChanged(object sender, EventArgs e)
        {
            var sequenceController = sender as ISequenceController;
            if (sequenceController == null)
            {
                return;
            }
            _activeController = sequenceController;
            if (sequenceController.PlayingStimulus == null)
            {
                _logService.DebugFormat("Stop SoundPlayerService (before).");
                _soundPlayerService.Stop();
                _logService.DebugFormat("Stop SoundPlayerService (after).");
                return;
            }
            // The type tests run in order, so a stimulus that implements more than one of these
            // interfaces takes the first matching branch.
            if (sequenceController.PlayingStimulus is ISoundStimulus)
            {
                // Any event args object other than the EventArgs.Empty instance selects the
                // level-0 dummy playback, and any exception it throws is swallowed.
                if (e != EventArgs.Empty)
                {
                    try
                    {
                        PlayDummySoundStimulus((ISoundStimulus)sequenceController.PlayingStimulus);   
                    }
                    catch
                    {
                    }
                    
                    return;
                }
                _logService.DebugFormat("PlaySoundStimulus SoundPlayerService (before).");
                PlaySoundStimulus((ISoundStimulus)sequenceController.PlayingStimulus);
                _logService.DebugFormat("PlaySoundStimulus SoundPlayerService (after).");
                return;
            }
            if (sequenceController.PlayingStimulus is IPhonemeStimulus)
            {
                _logService.DebugFormat("PlayPhonemeStimulus SoundPlayerService (before).");
                PlayPhonemeStimulus((IPhonemeStimulus)sequenceController.PlayingStimulus);
                _logService.DebugFormat("PlayPhonemeStimulus SoundPlayerService (after).");
                return;
            }
            if (sequenceController.PlayingStimulus is ILogatomeStimulus)
            {
                _logService.DebugFormat("PlayLogatomeStimulus SoundPlayerService (before).");
                PlayLogatomeStimulus((ILogatomeStimulus)sequenceController.PlayingStimulus);
                _logService.DebugFormat("PlayLogatomeStimulus SoundPlayerService (after).");
                return;
            }
            // A stimulus that is not null and matches none of the three types is rejected.
            throw new NotSupportedException("Unsupported sound stimulus");
        }

        private void OnPlayFinished(object sender, EventArgs e)
        {
            // Play completions that arrive before any stimulus change are ignored.
            if (_activeController == null)
            {
                return;
            }
            _activeController.StimulusPlayed();
        }

        #endregion
    }
}
