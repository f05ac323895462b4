/*
 * Steps an adaptive recognition procedure, matching IDetectionAlgorithm member for member but
 * working on IRecognitionItem and counting per logatome instead of per phoneme.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public interface IRecognitionAlgorithm
    {
        IRecognitionItem CalculateNextItem(IRecognitionItem current);

        bool StoreActualResult(IRecognitionItem current);

        void SetMaxReversalsPerLogatome(bool isExact);

        void SetNumberOfTestLogatomes(int numberOfTestLogatomes);

        int GetTotalReversalsDone();

        bool IsShortCriteriaFulfilled();

        void FinishSequence();
    }
}
