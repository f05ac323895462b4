namespace Norlebex.Core.Presentation.Threading.Tasks
{
    /// <summary>
    /// The same as IBackgroundTaskUpdate, but with additional methods for internal use
    /// </summary>
    public interface IInternalTaskUpdate : ITaskUpdate
    {
        /// <summary>
        /// Raises the percentage finished changed notification-
        /// </summary>
        void RaisePercentageFinishedChanged();
    }
}
