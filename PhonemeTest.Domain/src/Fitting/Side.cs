/*
 * Ear side with explicit values: Left is 0 and Right is 1.
 */
namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public enum Side
    {
        Left = 0,
        Right = 1,
    }
}
