namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications
{
    /// <summary>
    /// Kind of action a notification command runs.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// An Action intern link
        /// </summary>
        Link,

        /// <summary>
        /// An Action extern link
        /// </summary>
        ExternalLink,

        /// <summary>
        /// An Action task
        /// </summary>
        Task
    }
}
