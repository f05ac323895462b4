/*
 * Names the two directions an arrow in a control can point.
 */
namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public enum ArrowDirection
    {
        Right,
        Left
    }
}
