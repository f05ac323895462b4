using System;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Stimulus;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	// This represents a sequence controller but not a part of a sequence
	public interface ISequenceController
	{
		/// <summary>
		/// Common contract for every controller that plays stimuli.
		/// </summary>
		void StartPlayingSequence();
		event EventHandler SequenceStopped;
		void StopPlayingSequence();
		void StimulusPlayed();

		IStimulus PlayingStimulus { get; }
		event EventHandler PlayingStimulusChanged;
		/// <summary>
		/// Started or Stopped is passed in the event args for the stimulus that is playing.
		/// </summary>
		event EventHandler<StimulusPlayStatusChangedEventArgs> PlayingStimulusStatusChanged;
	}
}
