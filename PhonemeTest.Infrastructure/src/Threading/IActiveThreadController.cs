namespace Norlebex.PhonemeTest.Infrastructure.Threading
{
    /// <summary>
    /// A thread controller for a thread whose existence must be properly terminated by the application before the
    /// application ends.
    /// </summary>
    public interface IActiveThreadController
    {
        /// <summary>
        /// Gets an identifier for this thread controller that is unique within an application.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Makes this thread controller stop its associated thread.
        /// </summary>
        void StopActiveThread();
    }
}
