using System;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;


namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    public abstract class SequenceControllerBase : ISequenceController
    {
        #region FIELDS

        private IStimulus _playingStimulus;

        #endregion

        #region ABSTRACT METHODS

        public abstract void StartPlayingSequence();

        public abstract void StopPlayingSequence();
        
        #endregion

        #region VIRTUAL METHODS

        /// <summary>
        /// The default ends the sequence after one stimulus by clearing the playing stimulus, which
        /// reports Stopped and raises SequenceStopped.
        /// </summary>
        public virtual void StimulusPlayed()
        {
            UpdatePlayingStimulus();

        }
        #endregion

        #region PROPERTIES

        public IStimulus PlayingStimulus
        {
            get { return _playingStimulus; }
            protected set
            {
                // PlayingStimulusChanged is raised only when the reference actually changes.
                PlayingStimulusChanged.ChangeAndNotify(ref _playingStimulus, value, this, EventArgs.Empty);
            }
        }

        #endregion

        #region EVENTS
        /// <summary>
        /// Notifies if the Sequence stopped and all stimuli are played
        /// </summary>
        public event EventHandler SequenceStopped;

        /// <summary>
        /// Notifies when the playing stimulus has changed
        /// </summary>
        public event EventHandler PlayingStimulusChanged;
        /// <summary>
        /// Notifies when the play status of the playing stimulus has changed
        /// </summary>
        public event EventHandler<StimulusPlayStatusChangedEventArgs> PlayingStimulusStatusChanged;
        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Passing null, the default, means the sequence ended: status Stopped is reported, then
        /// SequenceStopped. Any stimulus reports Started.
        /// </summary>
        protected void UpdatePlayingStimulus(IStimulus stimulus = null)
        {
            PlayingStimulus = stimulus;

            StimulusPlayStatus stimulusPlayStatus = stimulus == null ? StimulusPlayStatus.Stopped : StimulusPlayStatus.Started;
            // The status event fires even when the stimulus is unchanged, unlike
            // PlayingStimulusChanged.
            NotifyPlayingStimulusStatusChanged(stimulusPlayStatus);

            if (stimulusPlayStatus == StimulusPlayStatus.Stopped)
            {
                SequenceStopped.Notify(this, EventArgs.Empty);
            }
        }

        protected void NotifyPlayingStimulusStatusChanged(StimulusPlayStatus stimulusPlayStatus)
        {
            PlayingStimulusStatusChanged.Notify(this, new StimulusPlayStatusChangedEventArgs(stimulusPlayStatus));
        }

        #endregion
    }
}
