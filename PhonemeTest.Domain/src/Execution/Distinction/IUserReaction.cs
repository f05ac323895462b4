/*
 * A distinction answer carries only its reaction delay, unlike the detection variant.
 */
namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public interface IUserReaction
    {
        int ReactionDelay { get; }
    }
}
