namespace Norlebex.Core.Presentation.Windows
{
    /// <summary>
    /// Defines all possible directions to resize a window
    /// </summary>
    public enum ResizeDirection : uint
    {
        /// <summary>
        /// Resize window into the left direction
        /// </summary>
        Left = 1,

        /// <summary>
        /// Resize window into the right direction
        /// </summary>
        Right = 2,

        /// <summary>
        /// Resize window into the top direction
        /// </summary>
        Top = 3,

        /// <summary>
        /// Resize window into the top-left direction
        /// </summary>
        TopLeft = 4,

        /// <summary>
        /// Resize window into the top-right direction
        /// </summary>
        TopRight = 5,

        /// <summary>
        /// Resize window into the bottom direction
        /// </summary>
        Bottom = 6,

        /// <summary>
        /// Resize window into the bottom-left direction
        /// </summary>
        BottomLeft = 7,

        /// <summary>
        /// Resize window into the bottom-right direction
        /// </summary>
        BottomRight = 8
    }
}
