/*
 * Runs a function on the application's dispatcher, passes it the application container, and
 * returns the function's result.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;
    using System.Windows.Threading;
    using Norlebex.Core.Presentation.Threading;
    using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;

    public class ApplicationThreadContextDispatcher : IApplicationThreadContextDispatcher
    {
        private readonly IDispatcher _dispatcher;
        private readonly IContainer _container;

        public ApplicationThreadContextDispatcher(IDispatcher dispatcher, IContainer container)
        {
            _dispatcher = dispatcher;
            _container = container;
        }

        public TResult ExecuteOnApplicationThread<TResult>(Func<IContainer, TResult> executionLogic)
        {
            // The dispatcher returns object, so the result is cast back. TResult must match what
            // executionLogic returns.
            return (TResult) _dispatcher.Invoke(executionLogic, DispatcherPriority.Normal, _container);
        }
    }
}
