/*
 * Steps an adaptive detection procedure. Given the current item, it stores that item's result and
 * computes the next one, tracks reversals, and is closed with FinishSequence.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IDetectionAlgorithm
    {
        IDetectionItem CalculateNextItem(IDetectionItem current);

        bool StoreActualResult(IDetectionItem current);

        void SetMaxReversalsPerPhoneme(bool isExact);

        void SetNumberOfTestPhonemes(int numberOfTestPhonemes);

        int GetTotalReversalsDone();

        bool IsShortCriteriaFulfilled();

        void FinishSequence();
    }
}
