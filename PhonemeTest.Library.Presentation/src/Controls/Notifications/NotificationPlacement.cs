namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications
{
    /// <summary>
    /// Placement of a notification relative to its target's border.
    /// </summary>
    public enum NotificationPlacement
    {
        /// <summary>
        /// External position (align the bottom to the right)
        /// </summary>
        OuterRight,

        /// <summary>
        /// Middle position (align to the center of the bottom border)
        /// </summary>
        Center,

        /// <summary>
        /// Internal position (align to the bottom on the left)
        /// </summary>
        InnerLeft,

        /// <summary>
        /// External position (align the bottom to the left)
        /// </summary>
        OuterLeft,

        /// <summary>
        /// Internal position (align to the bottom on the right)
        /// </summary>
        InnerRight,

        /// <summary>
        /// External position (align the top to the right)
        /// </summary>
        BorderTopRight,

        /// <summary>
        /// Internal position (align the bottom to the right)
        /// </summary>
        InnerBottomRight
    }
}
