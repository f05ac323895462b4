/*
 * Receives unhandled exceptions from the UI dispatcher, from other threads or from an explicit
 * request, logs them as fatal and shows them through the exception handling workflow. Exceptions
 * reported by the event handlers are queued on the dispatcher, so the workflow runs later on the
 * dispatcher's thread. Forced handling runs the workflow at once on the caller's thread.
 */
using System;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.Core.Presentation.Threading;

namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    public class ExceptionHandlingService : IExceptionHandling, IExceptionHandlingService
    {
        /// <summary>
        /// Normal priority queues the workflow behind any higher-priority dispatcher work already
        /// pending.
        /// </summary>
        private const DispatcherPriority UnhandledExceptionDispatcherPriority = DispatcherPriority.Normal;

        private readonly ILogService _logService;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly IDispatcher _dispatcher;

        public ExceptionHandlingService(
            [LogServiceName] ILogService logService,
            IWorkflowFactory workflowFactory,
            IDispatcher dispatcher)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
        }

        public void ProcessUnhandledUIThreadException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            _logService.Fatal("Unhandled UI thread exception occurred.", args.Exception);
            // Queued rather than run inline, so the workflow starts only after this event handler
            // has returned.
            _dispatcher.BeginInvoke(new Action<Exception>(RunWorkflow), UnhandledExceptionDispatcherPriority, args.Exception);
        }

        public void ProcessUnhandledThreadException(object sender, UnhandledExceptionEventArgs args)
        {
            if (args.ExceptionObject != null && args.ExceptionObject is Exception)
            {
                // This exception was not caught by the generic exception handler 
                // and was caught by the application domain handler.
                _logService.Fatal("Unhandled thread exception occurred.", (Exception)args.ExceptionObject);
            }
            else
            {
                _logService.Fatal("Unhandled thread exception occurred.");
            }

            // When the thrown object is not an Exception, the as-cast yields null and the workflow
            // receives null.
            _dispatcher.BeginInvoke(new Action<Exception>(RunWorkflow), UnhandledExceptionDispatcherPriority, args.ExceptionObject as Exception);
        }

        public void ForceUnexpectedExceptionHandling(Exception exception)
        {
            _logService.Info("Forced exception handling requested.");

            // Runs synchronously, unlike the two handlers above, so it returns only when the
            // workflow has finished.
            RunWorkflow(exception);
        }

        private void RunWorkflow(Exception exception)
        {
            _logService.Info("Start workflow to handle occurred exception.");

            try
            {
                _workflowFactory.CreateWorkflow<ExceptionHandlingWorkflow>().Initialize(exception).Run();
            }
            catch (Exception ex)
            {
                // Failures of the workflow itself are only logged, so they never reach the
                // dispatcher or the caller.
                _logService.Fatal("Running of handle exception workflow failed.", ex);
            }
        }
    }
}
