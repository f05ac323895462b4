namespace Norlebex.PhonemeTest.Library.Presentation.Controls.PopupContentControl
{
    /// <summary>
    /// Point on the popup border at which the popup is anchored to its context.
    /// </summary>
    public enum ContextualPlacement
    {
        /// <summary>
        /// Centre of the popup bottom side
        /// </summary>
        Bottom,

        /// <summary>
        /// Left side of the popup bottom side
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Right side of the popup bottom side
        /// </summary>
        BottomRight,

        /// <summary>
        /// Centre of the popup right side
        /// </summary>
        Right,

        /// <summary>
        /// Top of the popup right side
        /// </summary>
        RightTop,

        /// <summary>
        /// Bottom of the popup right side
        /// </summary>
        RightBottom,

        /// <summary>
        /// Centre of the popup left side
        /// </summary>
        Left,

        /// <summary>
        /// Top of the popup left side
        /// </summary>
        LeftTop,

        /// <summary>
        /// Bottom of the popup left side
        /// </summary>
        LeftBottom,

        /// <summary>
        /// Centre of the popup top side
        /// </summary>
        Top,

        /// <summary>
        /// Left side of the popup top side
        /// </summary>
        TopLeft,

        /// <summary>
        /// Right side of the popup top side
        /// </summary> 
        TopRight,
    }
}
