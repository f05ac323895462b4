/*
 * Ten numbered answer buttons, B1 to B10 with ordinals 0 to 9, then Repeat and Undefined.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum DistinctionButtonType
    {
        B1,
        B2,
        B3,
        B4,
        B5,
        B6,
        B7,
        B8,
        B9,
        B10,
        Repeat,
        Undefined
    }
}
