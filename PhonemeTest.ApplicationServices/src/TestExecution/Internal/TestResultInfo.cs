/*
 * Holds a read-only snapshot of one session's test results. Session id, creation date, patient and
 * test conditions are read out of the envelope at construction. Each result collection is stored
 * as returned by Guard.ArgumentNotNull. Two properties work out which kind of recognition was run
 * from the first recognition sequence info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Internal
{
    internal class TestResultInfo : ITestResultInfo
    {
        public TestResultInfo(ISessionEnvelope sessionEnvelope, IEnumerable<IDetectionPhonemeInfo> detectionPhonemeInfos, IEnumerable<IDistinctionSequenceInfo> distinctionSequenceInfos, IEnumerable<IRecognitionSequenceInfo> recognitionSequenceInfos, Dictionary<PhonemeType, int> recognitionToDetectionThresholdDifference, Dictionary<PhonemeType, Dictionary<LogatomeType, int>> recognitionConfusions, IList<IPhoneme> phonemesToBeTestedInDistinction, Dictionary<PhonemeType, int> splOffsets, int maxOutputLevel)
        {
            // The envelope is checked before its members are read; maxOutputLevel is a value type
            // and is stored without a check.
            Guard.ArgumentNotNull(sessionEnvelope, "sessionEnvelope");

            SessionId = sessionEnvelope.Id;
            SessionCreationDate = sessionEnvelope.CreationDate;
            Patient = sessionEnvelope.Patient;
            TestConditions = sessionEnvelope.Session.TestConditions;
            DetectionPhonemeInfos = Guard.ArgumentNotNull(detectionPhonemeInfos, "detectionPhonemeInfos");
            DistinctionSequenceInfos = Guard.ArgumentNotNull(distinctionSequenceInfos, "distinctionSequenceInfos");
            RecognitionSequenceInfos = Guard.ArgumentNotNull(recognitionSequenceInfos, "recognitionSequenceInfos");
            RecognitionToDetectionThresholdDifferences = Guard.ArgumentNotNull(recognitionToDetectionThresholdDifference, "recognitionToDetectionThresholdDifference");
            RecognitionConfusions = Guard.ArgumentNotNull(recognitionConfusions, "recognitionConfusions");
            PhonemesToBeTestedInDistinction = Guard.ArgumentNotNull(phonemesToBeTestedInDistinction, "phonemesToBeTestedInDistinction");
            SplOffsets = Guard.ArgumentNotNull(splOffsets, "splOffsets");
            MaxOutputLevel = maxOutputLevel;
        }

        public int SessionId { get; private set; }

        public DateTime SessionCreationDate { get; private set; }

        public IPatient Patient { get; private set; }

        public ITestConditions TestConditions { get; private set; }

        public IEnumerable<IDetectionPhonemeInfo> DetectionPhonemeInfos { get; private set; }

        public IEnumerable<IDistinctionSequenceInfo> DistinctionSequenceInfos { get; private set; }

        public IEnumerable<IRecognitionSequenceInfo> RecognitionSequenceInfos { get; private set; }

        public Dictionary<PhonemeType, int> RecognitionToDetectionThresholdDifferences { get; private set; }

        public Dictionary<PhonemeType, Dictionary<LogatomeType, int>> RecognitionConfusions { get; private set; }

        public IList<IPhoneme> PhonemesToBeTestedInDistinction { get; private set; }

        public Dictionary<PhonemeType, int> SplOffsets { get; private set; }

        public int MaxOutputLevel { get; private set; }

        /// <summary>
        /// True only when the recognition infos can be indexed as an IList and hold at least one
        /// entry, and that first entry's Recognition exists and is exact. An enumerable that is not
        /// an IList gives false even when it has items.
        /// </summary>
        public bool IsExactRecognitionDone
        {
            get
            {
                var recognitionSequenceInfos = RecognitionSequenceInfos as IList;

                return recognitionSequenceInfos != null 
                    && recognitionSequenceInfos.Count > 0 
                    && ((IRecognitionSequenceInfo)recognitionSequenceInfos[0]).Recognition != null 
                    && ((IRecognitionSequenceInfo)recognitionSequenceInfos[0]).Recognition.IsExact;
            }
        }

        /// <summary>
        /// Same checks with IsExact negated. Both properties are false when the list is empty or
        /// the first Recognition is null, and only the first entry is consulted.
        /// </summary>
        public bool IsFastRecognitionDone
        {
            get
            {
                var recognitionSequenceInfos = RecognitionSequenceInfos as IList;

                return recognitionSequenceInfos != null 
                    && recognitionSequenceInfos.Count > 0 
                    && ((IRecognitionSequenceInfo)recognitionSequenceInfos[0]).Recognition != null 
                    && !((IRecognitionSequenceInfo)recognitionSequenceInfos[0]).Recognition.IsExact;
            }
        }
    }
}
