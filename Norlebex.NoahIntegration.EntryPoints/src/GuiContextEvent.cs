namespace Norlebex.NoahIntegration.EntryPoints
{
    /// <summary>
    /// Values are fixed by number so they stay stable across the boundary with the native side;
    /// renumbering or reusing one would change the meaning of events already being sent.
    /// </summary>
    public enum GuiContextEvent : int
    {
        /// <summary>
        /// Indicates an undefined value. This should never come.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Indicates the parent window has been moved.
        /// </summary>
        ParentMoved = 1,
        /// <summary>
        /// Indicates the app window has been activated.
        /// </summary>
        AppActivated = 2,
        /// <summary>
        /// Indicates the app window has been deactivated.
        /// </summary>
        AppDeactivated = 3,
        /// <summary>
        /// Indicates the app window has been activated in MDI parent.
        /// </summary>
        MdiActivated = 4,
        /// <summary>
        /// Indicates the app window has been deactivated in MDI parent.
        /// </summary>
        MdiDeactivated = 5
    }
}
