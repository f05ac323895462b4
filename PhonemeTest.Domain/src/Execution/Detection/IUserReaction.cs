/*
 * A detection answer: whether the stimulus was detected, the reaction delay and the presentation
 * count.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IUserReaction
    {
        bool IsDetected { get; }
        int ReactionDelay { get; }
        int PresentationsCount { get; }
    }
}
