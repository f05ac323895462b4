/*
 * Model for the test result section of a printed report. The constructor takes the test conditions
 * and the patient's personal data out of the given result info, so the template can bind to them
 * directly. It also keeps the available width and the culture. The two flags tell the template
 * whether the recognition and distinction parts have any sequences to show.
 */
using System.Globalization;
using System.Linq;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Reporting.Models
{
    public class TestResultTemplateModel : ITestResultTemplateModel
    {
        #region Init
        public TestResultTemplateModel(ITestResultInfo testResultInfo, double width, CultureInfo language)
        {
            Language = language;
            TestResultInfo = testResultInfo;
            TestConditions = testResultInfo.TestConditions;
            // testResultInfo and its Patient are read here, so both must be non-null.
            PatientPersonalData = testResultInfo.Patient.PersonalData;
            Width = width;
        }
        #endregion

        #region Properties
        public IPersonalData PatientPersonalData
        {
            get;
            private set;
        }

        public ITestConditions TestConditions
        {
            get;
            private set;
        }

        public ITestResultInfo TestResultInfo
        {
            get;
            private set;
        }

        public double Width
        {
            get;
            private set;
        }

        public CultureInfo Language
        {
            get;
            private set;
        }
        #endregion

        #region Methods

        public bool HasConfusionMatrix
        {
            // True when at least one recognition sequence info exists; worked out again on every
            // read.
            get { return TestResultInfo.RecognitionSequenceInfos.Any(); }
        }

        public bool HasDistinction
        {
            // True when at least one distinction sequence info exists.
            get { return TestResultInfo.DistinctionSequenceInfos.Any(); }
        }
        #endregion

    }
}
