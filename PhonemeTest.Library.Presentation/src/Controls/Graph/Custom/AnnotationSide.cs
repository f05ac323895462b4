/*
 * Internal enum naming three horizontal sides: left, right and center.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    internal enum AnnotationSide
    {
        Left,
        Right,
        Center
    }
}
