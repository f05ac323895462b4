/*
 * Names the two horizontal orders in which a control can lay out content.
 */
namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public enum HorizontalOrientation
    {
        LeftToRight,
        RightToLeft
    }
}
