/*
 * Observable state of one detection: the current reaction, flags for playing and for a required
 * reaction, and completion. Each Update method takes a new value and returns a Boolean.
 * ShowPlayingIndicator and IsUserReactionRequired also have plain setters.
 */
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using System;
using System.ComponentModel;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection
{
	public interface IDetectionSequenceInfo : INotifyPropertyChanged
	{
		IDetection Detection { get; }
		DetectionUserReactionResult CurrentUserReaction { get; }
		Boolean IsStimulusPlaying { get; }
		Boolean ShowPlayingIndicator { get; set; }
		Boolean IsUserReactionRequired { get; set; }
		Boolean IsCompleted { get; }
		Boolean Update(Boolean isCompleted);
		Boolean UpdateUserReaction(DetectionUserReactionResult detectionUserReactionResult);
		Boolean UpdateIsStimulusPlaying(Boolean isStimulusPlaying);
		Boolean UpdateIsUserReactionRequired(Boolean isUserReactionRequired);
	}
}
