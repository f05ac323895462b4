/*
 * Observable state of one distinction sequence: carrier and test phoneme, training and test items,
 * counters, playing and reaction flags, completion and scores. The Update methods take a new value
 * and return a Boolean. UpdateTestResults takes no arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction {
	public interface IDistinctionSequenceInfo : INotifyPropertyChanged
	{
		PhonemeType CarrierPhoneme { get; }
		PhonemeType TestPhoneme { get; }

		IEnumerable<IDistinctionItem> TrainingItems { get; }
		IEnumerable<IDistinctionItem> TestItems { get; }

		/// <summary>
		/// NumberOfTestItems is settable, separate from the TestItems enumerable.
		/// </summary>
		Int32 NumberOfTestItems { get; set; }
		Int32 StimulusCounter { get; }

		Boolean IsStimulusPlaying { get; }
		Boolean ShowPlayingIndicator { get; set; }

		Boolean IsUserReactionRequired { get; }
		Boolean IsCompleted { get; }

		/// <summary>
		/// The score appears twice, as an Int32 percent and as a Double.
		/// </summary>
		Int32 CorrectPercent { get; }
		DistinctionUserReactionResult CurrentUserReaction { get; }

		Double CorrectPercentDecimal { get; }

		Boolean UpdateUserReaction(DistinctionUserReactionResult distinctionUserReactionResult);
		Boolean UpdateIsStimulusPlaying(Boolean isStimulusPlaying);
		Boolean UpdateIsUserReactionRequired(Boolean isUserReactionRequired);

		void UpdateTestResults();
	}
}
