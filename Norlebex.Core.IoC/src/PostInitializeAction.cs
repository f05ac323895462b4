using System;

namespace Norlebex.Core.IoC
{
    /// <summary>
    /// Defines a custom action to perform when an object is initialized through IoC container.
    /// </summary>
    /// <typeparam name="TObject">Type of the object on which to perform the action.</typeparam>
    public abstract class PostInitializeAction<TObject>
    {
        /// <summary>
        /// Creates a new instance of this class with the action to dispatch after initialize.
        /// </summary>
        /// <param name="initializeAction">Action to invoke after initialization process is done.</param>
        protected internal PostInitializeAction(Action<TObject> initializeAction)
        {
            // Validated once here, so subclasses can call InitializeAction without a null check.
            InitializeAction = initializeAction.ArgumentNotNull(nameof(initializeAction));
        }

        /// <summary>
        /// The setter is private, so the action is fixed after construction.
        /// </summary>
        protected Action<TObject> InitializeAction { get; private set; }

        /// <summary>
        /// Concrete dispatch implementation that will invoke the <see cref="InitializeAction" /> after
        /// container is done initializing an object.
        /// </summary>
        /// <remarks>Test should cover that dispatch is actually performed correctly. Usually test can be
        /// verified with first class function that is injected into this class instance. The said function
        /// normally updates a flag to verify that the action is properly dispatched.</remarks>
        /// <param name="initializedObject">The currently initialized object instance.</param>
        public abstract void DispatchPostAction(TObject initializedObject);
    }
}
