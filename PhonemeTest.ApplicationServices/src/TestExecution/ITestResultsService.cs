/*
 * Declares the result record of one session and the service that lists such records. A result ties
 * the session id, creation date, patient and test conditions to the info objects for detection,
 * distinction and recognition. It also holds dictionaries keyed by phoneme type for threshold
 * differences, confusions and offsets. The service exposes the results collection, a start
 * command, the current result with a change event that carries it, and a pair of calls for
 * distinction sequences split by a high-frequency flag.
 */
using System;
using System.Collections.ObjectModel;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution {
	public interface ITestResultInfo
	{
		Int32 SessionId { get; }
		DateTime SessionCreationDate { get; }
		IPatient Patient { get; }
		ITestConditions TestConditions { get; }
		IEnumerable<IDetectionPhonemeInfo> DetectionPhonemeInfos { get; }
		IEnumerable<IDistinctionSequenceInfo> DistinctionSequenceInfos { get; }
		IEnumerable<IRecognitionSequenceInfo> RecognitionSequenceInfos { get; }

		Dictionary<PhonemeType, Int32> RecognitionToDetectionThresholdDifferences { get; }
		/// <summary>
		/// Nested map: the outer key is a phoneme type, the inner key a logatome type, and the
		/// value an Int32.
		/// </summary>
		Dictionary<PhonemeType, Dictionary<LogatomeType, Int32>> RecognitionConfusions { get; }
		IList<IPhoneme> PhonemesToBeTestedInDistinction { get; }
		/// <summary>
		/// These are plain Dictionary and IList types, not read-only views, so callers get mutable
		/// collections.
		/// </summary>
		Dictionary<PhonemeType, Int32> SplOffsets { get; }
		Int32 MaxOutputLevel { get; }
		Boolean IsExactRecognitionDone { get; }
		Boolean IsFastRecognitionDone { get; }
	}

	public interface ITestResultsService
	{
		ObservableCollection<ITestResultInfo> TestResults { get; }
		Command StartTestResultsCommand { get; }
		ITestResultInfo CurrentTestResult { get; }
		event EventHandler<EventArgs<ITestResultInfo>> CurrentTestResultChanged;
		/// <summary>
		/// Takes the same flag as AreMoreDistinctionSequencesAvailable, so check availability with
		/// the matching flag before fetching.
		/// </summary>
		IDistinctionSequence GetNextDistinctionSequence(Boolean isHighFreqSequence);
		Boolean AreMoreDistinctionSequencesAvailable(Boolean isHighFreqSequence);
	}
}
