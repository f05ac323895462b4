/*
 * Runs a task handler on a thread-pool thread through delegate BeginInvoke, records whether it
 * threw, and then hands the task itself to a callback on a dispatcher. StartInBackground must be
 * called once before anything else. Finish closes the task state, releases any waiters and queues
 * the callback. EndTask then yields the handler's result through EndInvoke.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using Norlebex.Core.Presentation.Internal;
using Norlebex.Core.Presentation.Threading.Tasks;

namespace Norlebex.Core.Presentation.Threading.Internal {
	internal sealed class BackgroundTask : Task, IBackgroundTask, IFinishedBackgroundTask, IBackgroundTaskUpdate {
		private IAsyncResult _asyncResult;
		private readonly Func<IBackgroundTaskUpdate, object> _taskHandler;
		private readonly Func<IBackgroundTaskUpdate, object> _originalTaskHandler;
		private readonly Action<IFinishedBackgroundTask> _callbackHandler;
		private readonly object _taskData;
		private readonly DispatcherPriority _dispatcherPriority;
		private readonly ManualResetEvent _hasFinishedEvent = new ManualResetEvent(false);
		private volatile bool _isDispatched;
		private volatile bool _exceptionOccurred;

		internal BackgroundTask(string name, Func<IBackgroundTaskUpdate, object> originalTaskHandler, Action<IFinishedBackgroundTask> callbackHandler, DispatcherPriority dispatcherPriority, object taskData)
			: base(name) {
			_originalTaskHandler = Guard.ArgumentNotNull(originalTaskHandler, "originalTaskHandler");
			_callbackHandler = Guard.ArgumentNotNull(callbackHandler, "callbackHandler");
			// The handler is wrapped so that an exception is recorded in ExceptionOccurred before
			// it propagates to EndInvoke.
			_taskHandler = RunOriginalTaskHandler;
			_dispatcherPriority = dispatcherPriority;
			_taskData = taskData;
		}

		public void StartInBackground(AsyncCallback finishedCallback) {
			// _asyncResult is set only once, and EndTask reads that single result, so a second
			// start is refused.
			if (_asyncResult != null) {
				throw new InvalidOperationException("Already Started");
			}
			// The task is passed as the handler's update argument, so the handler reports progress
			// through this instance.
			_asyncResult = _taskHandler.BeginInvoke(this, finishedCallback, this);
		}

		public void Finish(IDispatcher dispatcher) {
			Guard.ArgumentNotNull(dispatcher, "dispatcher");

			try {
				Finish();
			}
			finally {
				_hasFinishedEvent.Set();
			}

			dispatcher.BeginInvoke(_callbackHandler, _dispatcherPriority, this);
		}

		public void WaitUntilTaskIsFinished() {
			_hasFinishedEvent.WaitOne();
		}

		[System.Diagnostics.DebuggerStepThrough]
		public object EndTask() {
			// This is set before EndInvoke, so IsDispatched is true even when EndInvoke rethrows
			// the handler's exception.
			_isDispatched = true;
			return (_taskHandler.EndInvoke(_asyncResult));
		}

		[System.Diagnostics.DebuggerStepThrough]
		public TResult EndTask<TResult>() {
			return ((TResult) EndTask());
		}

		public bool ExceptionOccurred {
			get { return _exceptionOccurred; }
		}

		public object TaskData {
			get { return _taskData; }
		}

		public bool IsDispatched() {
			return _isDispatched;
		}

		[System.Diagnostics.DebuggerStepThrough]
		private object RunOriginalTaskHandler(IBackgroundTaskUpdate taskUpdate) {
			try {
				return (_originalTaskHandler(taskUpdate));
			}
			catch {
				_exceptionOccurred = true;
				throw;
			}
		}
	}
}
