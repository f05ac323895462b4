/*
 * Creates a distinction from an IDetection, the phonemes chosen for distinction and the
 * distinction configuration, then builds training and test sequences for each carrier and test
 * phoneme pair.
 */
using System.Collections.Generic;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Detection;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public interface IDistinctionFactory
    {
        IDistinction Initialize(IDetection detection, IList<IPhoneme> phonemesToBeTestedInDistinction, IDistinctionConfiguration distinctionConfiguration);

        /// <summary>
        /// Both sequence builders take the owning IDistinction plus the same phoneme pair
        /// arguments.
        /// </summary>
        IDistinctionSequence InitializeTestSequence(IDistinction distinction, PhonemeType carrierPhonemeType, PhonemeType testPhonemeType);
        IDistinctionSequence InitializeTrainingSequence(IDistinction distinction, PhonemeType carrierPhonemeType, PhonemeType testPhonemeType);
    }
}
