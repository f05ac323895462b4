/*
 * Turns the session's completed distinction sequences into export measurements for the public data
 * document, one measurement per sequence. Build keeps only sequences marked IsCompleted and hands
 * each one to CreateDistinctionMeasurement, which converts both phonemes through ExportConverter
 * and counts the test-stimulus items.
 */
using System.Linq;

using Norlebex.Core;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    internal class DistinctionXmlBuilder
    {
        private readonly ISession _session;

        public DistinctionXmlBuilder(ISession session)
        {
            _session = Guard.ArgumentNotNull(session, "session");
        }

        public DistinctionMeasurementType[] Build()
        {
            // Returns null rather than an empty array when there is no distinction data or no
            // completed sequence, so the property stays unset.
            if (_session.Distinction == null || _session.Distinction.Sequences == null)
            {
                return null;
            }

            var completedDistinctionSequences =
                _session.Distinction.Sequences.Where(distinctionSequence => distinctionSequence.IsCompleted).ToArray();
            if (completedDistinctionSequences.Length == 0)
            {
                return null;
            }

            return completedDistinctionSequences.Select(CreateDistinctionMeasurement).ToArray();
        }


        /// <summary>
        /// Only items of type TestStimulus are counted: one with a user reaction is a success and
        /// one without is a failure. Example: three test stimuli, two of them with reactions, give
        /// Successes 2 and Failures 1.
        /// </summary>
        private  DistinctionMeasurementType CreateDistinctionMeasurement(IDistinctionSequence distinctionSequence)
        {
            return new DistinctionMeasurementType
                {
                    CarrierPhoneme = ExportConverter.ConvertPhoneme(distinctionSequence.CarrierPhoneme),
                    TestPhoneme = ExportConverter.ConvertPhoneme(distinctionSequence.TestPhoneme),
                    Successes = distinctionSequence.Test.Items.Count(item => item.UserReaction != null && item.ItemType == DistinctionItemType.TestStimulus),
                    Failures = distinctionSequence.Test.Items.Count(item => item.UserReaction == null && item.ItemType == DistinctionItemType.TestStimulus)
                };

        }
    }
}
