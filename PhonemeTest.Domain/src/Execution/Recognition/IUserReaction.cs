/*
 * A recognition answer: the chosen logatome type, which may be null, with delay, presentation
 * count and correctness.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    public interface IUserReaction
    {
        LogatomeType? LogatomeType { get; }
        int ReactionDelay { get; }
        int PresentationsCount { get; }
        bool IsCorrect { get; }
    }
}
