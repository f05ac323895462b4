namespace Norlebex.Core.Presentation.Threading
{
    using System;
    using System.Windows.Threading;

    /// <summary>
    /// Interface for invoke/dispatching of actions to the GUI thread
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Starts accessing the GUI Thread with at least the specified priority and doesn't wait for the operation to finish.
        /// </summary>
        /// <param name="method">the action to invoke in the GUI Thread</param>
        /// <param name="priority">the dispatcher priority</param>
        /// <param name="args">the arguments to be passed to the method</param>
        void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args);

        /// <summary>
        /// Executes the specified delegate synchronously at the specified priority on the thread the Dispatcher is associated with.
        /// </summary>
        /// <param name="method">the action to invoke in the GUI Thread</param>
        /// <param name="priority">the dispatcher priority</param>
        /// <param name="args">the arguments to be passed to the method</param>
        /// <returns>the result of the method</returns>
        object Invoke(Delegate method, DispatcherPriority priority, params object[] args);
        
        /// <summary>
        /// Executes the specified delegate asynchronously with the specified priority on the thread the Dispatcher is associated with.
        /// </summary>
        /// <param name="method">the action to invoke in the GUI Thread</param>
        /// <param name="timeout">the timeout</param>
        /// <param name="priority">the dispatcher priority</param>
        /// <param name="args">the arguments to be passed to the method</param>
        /// <returns>the result of the method</returns>
        object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args);

        /// <summary>
        /// Pushes the specified dispatch frame asynchronously with the specified priority on the thread the Dispatcher is associated with.
        /// </summary>
        /// <param name="dispatcherFrame">the dispatch frame</param>
        void PushFrame(DispatcherFrame dispatcherFrame);

        /// <summary>
        /// Checks the access.
        /// </summary>
        /// <returns>result of the check.</returns>
        bool CheckAccess();
    }
}
