using System;
using System.Diagnostics.CodeAnalysis;

namespace Norlebex.Core.IoC
{
    /// <summary>
    /// Implementation of PostInitializeAction which executes a first-class function synchronously.
    /// </summary>
    /// <typeparam name="TObject">Type of object on which to perform the initialization.</typeparam>
    public class SynchronousPostInitializeAction<TObject> : PostInitializeAction<TObject>
    {
        /// <summary>
        /// Create a new instance of this class and invokes the <see cref="PostInitializeAction{TObject}"/> base
        /// class constructor to ensure the required protected variables are initialized properly.
        /// </summary>
        /// <param name="initializeAction">Action to invoke when initializing object.</param>
        public SynchronousPostInitializeAction(Action<TObject> initializeAction) : base(initializeAction)
        {
        }

        /// <summary>
        /// Runs on the caller's thread; any exception from the action propagates to the caller.
        /// </summary>
        public override void DispatchPostAction(TObject initializedObject)
        {
            InitializeAction.Invoke(initializedObject);
        }
    }
}
