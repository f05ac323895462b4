using System;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    /// <summary>
    /// Implementation of <see cref="ISoundSystemCalibrationSequenceControllerService"/>.
    /// </summary>
    public class SoundSystemCalibrationSequenceControllerService : ISoundSystemCalibrationSequenceControllerService
    {
        private IStimulus _selectedStimulus;
        private IStimulus _playingStimulus;
        private ISound _selectedSound;
        private readonly DispatcherTimer _dummyStimulusPlayTimer = new DispatcherTimer(DispatcherPriority.Normal);
        private bool _dummyStimulusPlaying;

        /// <summary>
        /// Select the stimulus to be played.
        /// </summary>
        /// <param name="sound">The sound to be played.</param>
        public void SelectStimulus(ISound sound)
        {
            // The stimulus wraps the sound and reads its volume level and sound type on each
            // access, so later changes to the sound show through.
            _selectedStimulus = new SoundSystemCalibrationSoundStimulus(sound);
            _selectedSound = sound;

            // While something is playing, a new selection replaces the playing stimulus at once;
            // while idle it is only stored until the next start.
            if (PlayingStimulus != null)
            {
                PlayingStimulus = _selectedStimulus;
                PlayingSound = _selectedSound;
            }
        }

        /// <summary>
        /// Plays a dummy stimulus.
        /// </summary>
        public void PlayDummyStimulus()
        {
            _dummyStimulusPlaying = true;
            // Removing the handler before adding it keeps a single subscription when the dummy
            // stimulus is played more than once.
            _dummyStimulusPlayTimer.Tick -= OnDummyStimulusPlayTimerTick;
            _dummyStimulusPlayTimer.Tick += OnDummyStimulusPlayTimerTick;
            // The dummy stimulus runs for one second, after which the tick handler stops the
            // sequence.
            _dummyStimulusPlayTimer.Interval = TimeSpan.FromMilliseconds(1000);
            _dummyStimulusPlayTimer.IsEnabled = true;

            // Writes the field directly, bypassing the setter, so the change event below is always
            // raised even when the same stimulus is already playing. PlayingSound is left
            // unchanged.
            _playingStimulus = _selectedStimulus;
            PlayingStimulusChanged.Notify(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the playing stimulus has changed.
        /// </summary>
        public event EventHandler PlayingStimulusChanged;

        /// <summary>
        /// Occurs when the play status of the stimulus has changed.
        /// </summary>
        public event EventHandler<StimulusPlayStatusChangedEventArgs> PlayingStimulusStatusChanged;

        #region ISequenceController

        /// <summary>
        /// Gets the playing sound.
        /// </summary>
        public ISound PlayingSound { get; private set; }

        /// <summary>
        /// Gets the stimulus that is currently playing. If nothing is playing, null.
        /// </summary>
        public IStimulus PlayingStimulus
        {
            get { return _playingStimulus; }
            private set
            {
                // Assigning the stimulus that is already playing raises no change event.
                if (_playingStimulus == value)
                {
                    return;
                }

                _playingStimulus = value;
                PlayingStimulusChanged.Notify(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when a sequence has been stopped.
        /// </summary>
        public event EventHandler SequenceStopped;

        /// <summary>
        /// Start to play the sequence.
        /// </summary>
        public void StartPlayingSequence()
        {
            // A pending dummy play ends here, so its timer cannot stop this sequence and the start
            // raises its own change event.
            if (_dummyStimulusPlayTimer.IsEnabled)
            {
                _dummyStimulusPlayTimer.IsEnabled = false;
                _playingStimulus = null;
            }

            PlayingStimulus = _selectedStimulus;
            PlayingSound = _selectedSound;

            PlayingStimulusStatusChanged.Notify(this, new StimulusPlayStatusChangedEventArgs(StimulusPlayStatus.Started));
        }

        /// <summary>
        /// Stop the sequence controller from playing.
        /// </summary>
        public void StopPlayingSequence()
        {
            // Clearing both values before raising the events lets handlers see that nothing is
            // playing.
            PlayingStimulus = null;
            PlayingSound = null;
            
            PlayingStimulusStatusChanged.Notify(this, new StimulusPlayStatusChangedEventArgs(StimulusPlayStatus.Stopped));
            SequenceStopped.Notify(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Invoked when stimulus has played out.
        /// </summary>
        public void StimulusPlayed()
        {
            // The first played-out report after a dummy play is consumed and raises no event;
            // later reports raise the change event.
            if (_dummyStimulusPlaying)
            {
                _dummyStimulusPlaying = false;
                return;
            }
            PlayingStimulusChanged.Notify(this, EventArgs.Empty);
        }

        private void OnDummyStimulusPlayTimerTick(object sender, EventArgs e)
        {
            // Disabling first makes the timer fire only once per dummy play.
            _dummyStimulusPlayTimer.IsEnabled = false;
            StopPlayingSequence();
        }

        /// <summary>
        /// Calibration stimulus built from a single sound; it is always to be presented.
        /// </summary>
        internal class SoundSystemCalibrationSoundStimulus : ISoundSystemCalibrationSoundStimulus
        {
            private readonly ISound _current;

            public SoundSystemCalibrationSoundStimulus(ISound current)
            {
                _current = current;
            }

            public int? VolumeLevel
            {
                get { return _current.VolumeLevel; }
            }

            public bool IsToBePresented
            {
                get { return true; }
            }

            public SoundType SoundType
            {
                get { return _current.SoundType; }
            }
        }
    }
}
