/*
 * Builds one summary of test results for each session that the session management service lists,
 * and keeps those summaries in an observable collection along with the summary for the current
 * session. Each summary combines four things: detection phoneme data, the results of completed
 * recognition with the difference between recognition and detection thresholds, the confusions
 * that pass a filter, and the distinction sequences that have completed. The whole collection is
 * rebuilt through the dispatcher when the current session changes, and it is rebuilt inline when
 * the tracked session raises PropertyChanged. The same data is used to choose the next distinction
 * sequence: unfinished start sequences come first, then follow-up sequences whose start criteria
 * match a completed sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Internal;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    /// <summary>
    /// Implementation of <see cref="ITestResultsService"/>.
    /// </summary>
    public class TestResultsService : ITestResultsService
    {
        private readonly DispatchRecord _dispatchRecord = new DispatchRecord();
        private readonly IViewsController _viewsController;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ObservableCollection<ITestResultInfo> _testResultCollectionView;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Read once from the global settings when the service is built and passed to every
        /// TestResultInfo, so later changes to MaxSystemOutput are not seen here.
        /// </summary>
        private readonly int _maxOutputLevel;
        private IGlobalSettings _globalSettings;
        /// <summary>
        /// The session whose PropertyChanged event is subscribed and whose summary becomes
        /// CurrentTestResult; it is null when the service reports no current session.
        /// </summary>
        private ISessionEnvelope _currentSession;
        private ITestResultInfo _currentTestResult;

        /// <summary>
        /// Constructs a new <see cref="TestResultsService"/> with the specified services.
        /// </summary>
        public TestResultsService(
            ISessionManagementService sessionManagementService, IDispatcher dispatcher,
            IGlobalSettings globalSettings,
            IViewsController viewsController)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _maxOutputLevel = globalSettings.MaxSystemOutput;

            _testResultCollectionView = new ObservableCollection<ITestResultInfo>();

            // Subscribes before the first build so that later switches of the current session also
            // trigger a rebuild.
            sessionManagementService.CurrentSessionChanged += SessionManagementServiceOnCurrentSessionChanged;

            // The first build runs synchronously while StartTestResultsCommand is still null,
            // which is why UpdateCurrentTestResults checks the command for null before raising
            // CanExecuteChanged.
            UpdateTestResults();

            StartTestResultsCommand = new Command(StartTestResultsCommandExecute, StartTestResultsCommandCanExecute);
        }

        /// <summary>
        /// All the ITestResultInfo of the sessions.
        /// </summary>
        public ObservableCollection<ITestResultInfo> TestResults
        {
            get { return _testResultCollectionView; }
        }

        /// <summary>
        /// The command to start test results.
        /// </summary>
        public Command StartTestResultsCommand { get; private set; }

        /// <summary>
        /// The test result of the current session. If no session is started, then null.
        /// </summary>
        public ITestResultInfo CurrentTestResult
        {
            get { return _currentTestResult; }
            // Raises CurrentTestResultChanged with the new summary as its data through
            // ChangeAndNotify.
            private set { CurrentTestResultChanged.ChangeAndNotify(ref _currentTestResult, value, this, new EventArgs<ITestResultInfo>(value)); }
        }

        /// <summary>
        /// Event raised when the test result of the current session changed.
        /// </summary>
        public event EventHandler<EventArgs<ITestResultInfo>> CurrentTestResultChanged;

        private void SessionManagementServiceOnCurrentSessionChanged(object sender, EventArgs<ISessionEnvelope> eventArgs)
        {
            _currentSession = eventArgs.Data;

            // The rebuild is handed to the dispatcher with DataChange as the reason instead of
            // running on the thread that raised the event.
            DispatchUpdateTestResults();
        }

        private void StartTestResultsCommandExecute(object obj)
        {
            // Repeats the CanExecute check so that a direct call without a current result opens no
            // view.
            if (!StartTestResultsCommandCanExecute(obj))
            {
                return;
            }

            _viewsController.ShowView(ViewType.TestResults);
        }

        private bool StartTestResultsCommandCanExecute(object arg)
        {
            return CurrentTestResult != null;
        }

        private void DispatchUpdateTestResults()
        {
            _dispatcher.DispatchActionOnce(_dispatchRecord, DispatchReason.DataChange, UpdateTestResults);
        }

        private void UpdateTestResults()
        {
            // The collection is emptied first, so listeners see it cleared and then receive one
            // Add for each session during the rebuild.
            _testResultCollectionView.Clear();

            if (_currentSession != null)
            {
                // Removes the handler from the session the field currently holds before the field
                // is replaced by the service's CurrentSession.
                _currentSession.PropertyChanged -= OnSessionChanged;
            }

            _currentSession = _sessionManagementService.CurrentSession;

            if (_currentSession != null)
            {
                _currentSession.PropertyChanged += OnSessionChanged;
            }

            UpdateCurrentTestResults();
        }

        private void UpdateCurrentTestResults()
        {
            // Stays null if the current session is not found among Sessions by reference, which
            // leaves CurrentTestResult null and disables the command.
            ITestResultInfo currentTestResult = null;
            foreach (ISessionEnvelope sessionEnvelope in _sessionManagementService.Sessions)
            {
                IDetection detection = sessionEnvelope.Session.Detection;

                List<IDetectionPhonemeInfo> detectionPhonemeInfos = new List<IDetectionPhonemeInfo>();
                Dictionary<PhonemeType, int> detectionResults = new Dictionary<PhonemeType, int>();
                if (detection != null)
                {
                    if (detection.IsCompleted)
                    {
                        // Result preview items are refreshed only for a completed detection, so a
                        // detection still in progress keeps its existing items.
                        detection.UpdateResultPreviewItems();
                    }

                    foreach (IPhoneme phoneme in detection.Phonemes)
                    {
                        // Every phoneme, including fixed-level ones, is entered in
                        // detectionResults by PhonemeType; Dictionary.Add throws ArgumentException
                        // if two phonemes share a type.
                        detectionResults.Add(phoneme.PhonemeType, phoneme.LevelSplOffset);
                        // Fixed-level phonemes get no DetectionPhonemeInfo, so they never supply a
                        // hearing threshold for the recognition difference below.
                        if (phoneme.IsFixedLevel)
                        {
                            continue;
                        }
                        DetectionPhonemeInfo detectionPhonemeInfo = new DetectionPhonemeInfo(phoneme);
                        detectionPhonemeInfos.Add(detectionPhonemeInfo);
                    }
                }

                IRecognition recognition = sessionEnvelope.Session.Recognition;
                List<IRecognitionSequenceInfo> recognitionSequenceInfos = new List<IRecognitionSequenceInfo>();
                var recognitionResults = new Dictionary<PhonemeType, int>();
                var confusionRecognitionResults = new Dictionary<PhonemeType, Dictionary<LogatomeType, int>>();
                // A recognition that has not completed adds no sequence info, no differences and
                // no confusions.
                if (recognition != null && recognition.IsCompleted)
                {
                    var recognitionSequenceInfo = new RecognitionSequenceInfo(recognition);
                    recognitionSequenceInfos.Add(recognitionSequenceInfo);
                    foreach (RecognitionResultPreviewItem recognitionItem in recognition.ResultPreviewItems)
                    {
                        RecognitionResultPreviewItem item = recognitionItem;
                        // The first non-fixed detection phoneme whose type, cast to LogatomeType,
                        // equals the item's type by its underlying enum value is used.
                        IDetectionPhonemeInfo detectionPhoneme = detectionPhonemeInfos.FirstOrDefault(phoneme => (LogatomeType)phoneme.Phoneme.PhonemeType == item.Type);
                        // Remains 0 when no detection phoneme matches, and that 0 is then compared
                        // with the warning minimum below.
                        int phonemeDifference = 0;
                        if (detectionPhoneme != null)
                        {
                            // Example: a recognition threshold of 45 and a hearing threshold level
                            // of 30 give a difference of 15; the cast throws InvalidCastException
                            // if PhonemeAudibility is not an IAudiblePhoneme.
                            phonemeDifference = recognitionItem.Threshold - ((IAudiblePhoneme)detectionPhoneme.Phoneme.PhonemeAudibility).HearingThresholdLevel;
                            recognitionResults.Add(detectionPhoneme.Phoneme.PhonemeType, phonemeDifference);
                        }

                        Dictionary<LogatomeType, int> confusionResults = new Dictionary<LogatomeType, int>();
                        if (recognitionItem.Confusions != null)
                        {
                            foreach (var confusion in recognitionItem.Confusions)
                            {
                                // The minimum is taken from the configuration of the current
                                // session, not of the session being processed. With a minimum of
                                // 10, a difference of 15 copies every confusion, while a
                                // difference of 5, or no current session, leaves the dictionary
                                // empty; the empty dictionary is still added.
                                if (_currentSession != null
                                    && phonemeDifference >= _currentSession.Session.Configuration.Distinction.MinDifferenceRecognitionToDetectionForWarning)
                                {
                                    confusionResults.Add(confusion.Key, confusion.Value);
                                }
                            }
                        }
                        // Every preview item adds an entry, even one with no confusions; two items
                        // of the same type would make Add throw.
                        confusionRecognitionResults.Add((PhonemeType)recognitionItem.Type, confusionResults);
                    }
                }

                IDistinction distinction = sessionEnvelope.Session.Distinction;
                List<IDistinctionSequenceInfo> distinctionSequenceInfos = new List<IDistinctionSequenceInfo>();

                if (distinction != null)
                {
                    foreach (IDistinctionSequence distinctionSequence in distinction.Sequences)
                    {
                        if (distinctionSequence.IsCompleted)
                        {
                            // Only completed distinction sequences are summarized, and these
                            // summaries are what follow-up sequences are matched against.
                            distinctionSequenceInfos.Add(new DistinctionSequenceInfo(distinctionSequence));
                        }
                    }
                }

                IList<IPhoneme> phonemesToBeTested = GetPhonemesToBeTested(detection, recognition);

                var testResult = new TestResultInfo(
                    sessionEnvelope,
                    detectionPhonemeInfos,
                    distinctionSequenceInfos,
                    recognitionSequenceInfos,
                    recognitionResults,
                    confusionRecognitionResults,
                    phonemesToBeTested,
                    detectionResults,
                    _maxOutputLevel);
                _testResultCollectionView.Add(testResult);
                // Compared by reference, so the summary counts as current only if it is built from
                // the same envelope object as the tracked session.
                if (_currentSession == sessionEnvelope)
                {
                    currentTestResult = testResult;
                }
            }

            CurrentTestResult = currentTestResult;

            // The command is null only during the first build in the constructor.
            if (StartTestResultsCommand != null)
            {
                StartTestResultsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Works in two passes: the first collects the types of the non-fixed-level phonemes, and
        /// the second keeps each phoneme whose type is in that list. If the recognition or its test
        /// sequence is null, every detection phoneme is kept. Example: fixed-level A and non-fixed
        /// S give only S when a test sequence exists, and both when the recognition is null.
        /// </summary>
        private IList<IPhoneme> GetPhonemesToBeTested(IDetection detection, IRecognition recognition)
        {
            var nonFixedLevelPhonemes = new List<PhonemeType>();
            var phonemesToBeTested = new List<IPhoneme>();

            if (detection != null)
            {
                foreach (IPhoneme phoneme in detection.Phonemes)
                {
                    if (!phoneme.IsFixedLevel)
                    {
                        nonFixedLevelPhonemes.Add(phoneme.PhonemeType);
                    }
                }
            }

            if (detection != null)
            {
                foreach (IPhoneme phoneme in detection.Phonemes)
                {
                    if (nonFixedLevelPhonemes.Contains(phoneme.PhonemeType) || recognition == null || recognition.TestSequence == null)
                    {
                        phonemesToBeTested.Add(phoneme);
                    }
                }
            }

            return phonemesToBeTested;
        }

        /// <summary>
        /// Returns null when there is no current session, no session object or no distinction.
        /// </summary>
        public IDistinctionSequence GetNextDistinctionSequence(bool isHighFreqSequence)
        {
            if (_sessionManagementService.CurrentSession == null ||
                _sessionManagementService.CurrentSession.Session == null ||
                _sessionManagementService.CurrentSession.Session.Distinction == null)
            {
                return null;
            }

            //At first, Distinction sequences with Start flag are played sequentially.
            foreach (IDistinctionSequence distinctionSequence in _sessionManagementService.CurrentSession.Session.Distinction.Sequences)
            {
                // First pass, in list order: an unfinished start sequence is returned if it fits
                // the requested mode, which is a high-frequency test phoneme or a vowel. When
                // EnableAllDistinctionSequences is set, it is returned regardless of its phoneme
                // class.
                if (!distinctionSequence.IsCompleted && distinctionSequence.IsStartSequence)
                {
                    if (isHighFreqSequence && IsHighFrequPhoneme(distinctionSequence.TestPhoneme))
                    {
                        return distinctionSequence;
                    }

                    if (!isHighFreqSequence && IsVowelPhoneme(distinctionSequence.TestPhoneme))
                    {
                        return distinctionSequence;
                    }

                    if (_globalSettings.EnableAllDistinctionSequences)
                    {
                        return distinctionSequence;
                    }
                }
            }

            //Called here for updating to make sure current session had the latest calculated results.
            //Then analyze if any distinction sequence to be played next.
            UpdateCurrentTestResults();

            // Second pass, which runs after the rebuild: an unfinished non-start sequence is
            // returned when a completed summary matches its criteria on carrier phoneme and test
            // phoneme and has a correct percent inside the inclusive bounds. Example: bounds of 50
            // and 80 accept 65 but reject 85. No high-frequency or vowel filter is applied in this
            // pass.
            foreach (IDistinctionSequence distinctionSequence in _sessionManagementService.CurrentSession.Session.Distinction.Sequences)
            {
                if (!distinctionSequence.IsCompleted)
                {
                    foreach (IDistinctionSequenceInfo distinctionSequenceInfo in CurrentTestResult.DistinctionSequenceInfos)
                    {
                        if (!distinctionSequence.IsStartSequence && distinctionSequenceInfo.IsCompleted &&
                            distinctionSequence.StartSequenceCriteria != null &&
                            distinctionSequence.StartSequenceCriteria.CarrierPhoneme == distinctionSequenceInfo.CarrierPhoneme &&
                            distinctionSequence.StartSequenceCriteria.TestPhoneme == distinctionSequenceInfo.TestPhoneme &&
                            distinctionSequence.StartSequenceCriteria.MinCorrectPercent <= distinctionSequenceInfo.CorrectPercent &&
                            distinctionSequence.StartSequenceCriteria.MaxCorrectPercent >= distinctionSequenceInfo.CorrectPercent)
                        {
                            return distinctionSequence;
                        }
                    }
                }

                // With all sequences enabled, an unfinished non-start sequence is returned even
                // when none of its criteria match, but only after the summaries have been checked
                // for that sequence.
                if (!distinctionSequence.IsCompleted && !distinctionSequence.IsStartSequence && _globalSettings.EnableAllDistinctionSequences)
                {
                    return distinctionSequence;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as GetNextDistinctionSequence, but also applies the
        /// high-frequency or vowel filter to follow-up sequences. It works from the stored
        /// CurrentTestResult without rebuilding, so a sequence completed since the last rebuild is
        /// not yet taken into account.
        /// </summary>
        public bool AreMoreDistinctionSequencesAvailable(bool isHighFreqSequence)
        {
            if (_sessionManagementService.CurrentSession == null ||
                _sessionManagementService.CurrentSession.Session == null ||
                _sessionManagementService.CurrentSession.Session.Distinction == null)
            {
                return false;
            }

            // In high-frequency mode with all sequences enabled, true is returned without looking
            // at any sequence; vowel mode goes on to the normal checks.
            if (_globalSettings.EnableAllDistinctionSequences)
            {
                if (isHighFreqSequence)
                {
                    return true;
                }
            }

            foreach (IDistinctionSequence distinctionSequence in _sessionManagementService.CurrentSession.Session.Distinction.Sequences)
            {
                // Example: in high-frequency mode, an unfinished start sequence whose base test
                // phoneme is S passes, while one based on A does not.
                if (!distinctionSequence.IsCompleted && distinctionSequence.IsStartSequence &&
                    (!isHighFreqSequence || IsHighFrequPhoneme(distinctionSequence.TestPhoneme)) &&
                    (isHighFreqSequence || IsVowelPhoneme(distinctionSequence.TestPhoneme)))
                {
                    return true;
                }

                // Follow-up sequences can be found only while a current summary exists; otherwise
                // only start sequences count.
                if (!distinctionSequence.IsCompleted && CurrentTestResult != null)
                {
                    foreach (IDistinctionSequenceInfo distinctionSequenceInfo in CurrentTestResult.DistinctionSequenceInfos)
                    {
                        if (!distinctionSequence.IsStartSequence &&
                            (!isHighFreqSequence || IsHighFrequPhoneme(distinctionSequence.TestPhoneme)) &&
                            (isHighFreqSequence || IsVowelPhoneme(distinctionSequence.TestPhoneme)) &&
                            distinctionSequenceInfo.IsCompleted &&
                            distinctionSequence.StartSequenceCriteria != null &&
                            distinctionSequence.StartSequenceCriteria.CarrierPhoneme == distinctionSequenceInfo.CarrierPhoneme &&
                            distinctionSequence.StartSequenceCriteria.TestPhoneme == distinctionSequenceInfo.TestPhoneme &&
                            distinctionSequence.StartSequenceCriteria.MinCorrectPercent <= distinctionSequenceInfo.CorrectPercent &&
                            distinctionSequence.StartSequenceCriteria.MaxCorrectPercent >= distinctionSequenceInfo.CorrectPercent)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool IsHighFrequPhoneme(PhonemeType testPhoneme)
        {
            // Compares the base phoneme from GetBasePhoneme, so any variant of Sch or S counts as
            // high frequency.
            return testPhoneme.GetBasePhoneme() == PhonemeType.Sch || testPhoneme.GetBasePhoneme() == PhonemeType.S;
        }

        private bool IsVowelPhoneme(PhonemeType testPhoneme)
        {
            // A base phoneme of I, U, A, E or O counts as a vowel; all other phonemes fail both
            // this check and the high-frequency check.
            return testPhoneme.GetBasePhoneme() == PhonemeType.I ||
                testPhoneme.GetBasePhoneme() == PhonemeType.U ||
                testPhoneme.GetBasePhoneme() == PhonemeType.A ||
                testPhoneme.GetBasePhoneme() == PhonemeType.E ||
                testPhoneme.GetBasePhoneme() == PhonemeType.O;
        }

        private void OnSessionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change of the tracked session rebuilds all summaries immediately on the
            // caller's thread, unlike the dispatched rebuild that runs when the current session
            // changes.
            UpdateTestResults();
        }
    }
}
