using System;
using System.Threading;
using Norlebex.Core.Presentation.Internal;
using Norlebex.Core.Presentation.Threading.Internal;

namespace Norlebex.Core.Presentation.Threading.Tasks {
	/// <summary>
	/// Implements a background or foreground task.
	/// </summary>
	public class Task : IInternalTaskUpdate, ITaskUpdate, ITask, System.ComponentModel.INotifyPropertyChanged {
		private readonly string _name;

		/// <summary>
		/// Start time is taken at construction, not when execution begins.
		/// </summary>
		private readonly DateTime _startTime = DateTime.Now;
		private readonly object _syncObject = new object();

		private StepUpdate _stepUpdate;
		/// <summary>
		/// The field is volatile so that State can be read without the lock. Transitions are made
		/// under _syncObject.
		/// </summary>
		private volatile TaskState _taskState;
		private double _startPercentage;
		private Thread _threadToCancel;

		private DateTime _endTime = DateTime.MinValue;
		/// <summary>
		/// The field starts as an empty string so CurrentInfo is non-null until a caller sets it.
		/// </summary>
		private volatile object _currentInfo = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="Task" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public Task(string name) {
			Guard.ArgumentNotNull(name, "name");

			_name = name;
		}

		/// <summary>
		/// Gets the name of the task.
		/// </summary>
		/// <value>The name.</value>
		public string Name {
			get { return (_name); }
		}

		/// <summary>
		/// Gets the state of the task.
		/// </summary>
		/// <value>The state.</value>
		public TaskState State {
			get { return (_taskState); }
		}

		/// <summary>
		/// Gets the current info for a running background task.
		/// </summary>
		/// <value>The current info.</value>
		/// <remarks>This value is updated in the background task execution method and will contain a message.</remarks>
		public object CurrentInfo {
			get { return (_currentInfo); }
		}

		/// <summary>
		/// Gets the percentage of execution which has been finished.
		/// </summary>
		/// <value>The percentage value from 0-1 which has been finished.</value>
		public double PercentageFinished {
			get {
				lock (_syncObject) {
					if (_taskState == TaskState.Finished) {
						return (1.0);
					}

					if (_stepUpdate == null) {
						return (_startPercentage);
					}
					// Step progress fills only the range above the start percentage. For example,
					// with a start of 0.4 and steps half done, the result is 0.4 + 0.5 × 0.6 =
					// 0.7.
					double percentPartialSpace = (1.0 - _startPercentage);
					return (_startPercentage + (_stepUpdate.PercentageFinished * percentPartialSpace));
				}
			}
		}

		/// <summary>
		/// Gets the execution time.
		/// </summary>
		/// <value>The execution time.</value>
		/// <remarks>
		/// This will compute the execution time until the last execution request.
		/// </remarks>
		public TimeSpan ExecutionTime {
			get {
				lock (_syncObject) {
					// While the task is running or a cancel has been requested, the time keeps
					// running from construction. In every other state it is frozen at _endTime,
					// which remains MinValue until Finish is called.
					if ((_taskState == TaskState.Running) || (_taskState == TaskState.CancelRequested)) {
						return (DateTime.Now - _startTime);
					}
					return (_endTime - _startTime);
				}
			}
		}

		/// <summary>
		/// Requests a cancellation of the task execution.
		/// </summary>
		public void RequestCancel() {
			lock (_syncObject) {
				// Only a running task, or one that already has a cancel requested, can be
				// cancelled. Any other state makes this a silent no-op.
				if ((_taskState != TaskState.Running) && (_taskState != TaskState.CancelRequested)) {
					return;
				}
				_taskState = TaskState.CancelRequested;
				AbortThreadIfAllowed();
			}

			// The event is raised outside the lock, so handlers cannot deadlock against it. An
			// empty name signals that all properties changed.
			PropertyChanged.Notify(this, string.Empty);
		}

		/// <summary>
		/// Sent when a property changed.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Updates the current info.
		/// </summary>
		/// <param name="currentInfo">The current info.</param>
		/// <remarks>This can be used by a task execution method in order to report progress (for example a <see cref="string"/> or a message
		/// structure.</remarks>
		public void UpdateCurrentInfo(object currentInfo) {
			_currentInfo = currentInfo;
			PropertyChanged.Notify(this, "CurrentInfo");
		}

		/// <summary>
		/// Initializes the task steps.
		/// </summary>
		/// <param name="stepCount">The step count.</param>
		public IStepUpdate InitializeSteps(int stepCount) {
			lock (_syncObject) {
				// Steps can be initialized once only, because PercentageFinished derives its value
				// from this single StepUpdate.
				if (_stepUpdate != null) {
					throw new InvalidOperationException("Steps already initialized");
				}
				_stepUpdate = new StepUpdate(this, stepCount);
				return (_stepUpdate);
			}
		}

		/// <summary>
		/// Sets the start percentage of this task. 
		/// </summary>
		/// <param name="startPercentage">The start percentage.</param>
		/// <remarks>This method allows to place the current percentage level of a task after it has been finished and a group task
		/// is continuing with a parallel task.</remarks>
		public void SetStartPercentage(double startPercentage) {
			// A value of 1 is excluded here, so some range always remains for step progress to
			// fill.
			if ((startPercentage < 0) || (startPercentage >= 1)) {
				throw new InvalidOperationException(Format.Invariant("StartPercentage of {0} not allowed. Must be >= 0 and < 1", startPercentage));
			}

			lock (_syncObject) {
				if (startPercentage == _startPercentage) {
					return;
				}
				_startPercentage = startPercentage;
			}
			PropertyChanged.Notify(this, string.Empty);
		}

		/// <summary>
		/// Sets the percentage for this task.
		/// </summary>
		/// <param name="percentage">The start percentage.</param>
		/// <remarks>This method defines a fixed percentage to be shown and can be used if a <see cref="GroupTask"/> will contain
		/// a finished sub-task and other sub-task still running in the background.</remarks>
		public void SetPercentage(double percentage) {
			if ((percentage < 0) || (percentage > 1)) {
				throw new InvalidOperationException(Format.Invariant("Percentage of {0} not allowed. Must be >= 0 and <= 1", percentage));
			}

			lock (_syncObject) {
				// This writes the same field as SetStartPercentage, but it also allows 1.0.
				if (percentage == _startPercentage) {
					return;
				}
				_startPercentage = percentage;
			}
			PropertyChanged.Notify(this, string.Empty);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [abort on cancel request].
		/// </summary>
		/// <value>
		///   <c>true</c> if [abort on cancel request]; otherwise, <c>false</c>.
		/// </value>
		public bool AbortOnCancelRequest {
			get {
				lock (_syncObject) {
					return (_threadToCancel != null);
				}
			}
			set {
				lock (_syncObject) {
					// This records the thread that sets the property, so it must be set from the
					// thread that runs the task.
					_threadToCancel = value ? Thread.CurrentThread : null;
					// If a cancel arrived before opting in, the abort happens immediately.
					if (State == TaskState.CancelRequested) {
						AbortThreadIfAllowed();
					}
				}
			}
		}

		/// <summary>
		/// Raises the percentage finished changed event.
		/// </summary>
		/// <remarks>This method is called from the inner task update and not from outside.</remarks>
		public void RaisePercentageFinishedChanged() {
			PropertyChanged.Notify(this, "PercentageFinished");
		}

		/// <summary>
		/// Finishes this instance.
		/// </summary>
		public void Finish() {
			lock (_syncObject) {
				_endTime = DateTime.Now;
				// A task with steps whose progress is short of 1.0 ends as NotCompleted. A task
				// without steps always ends as Finished.
				if ((_stepUpdate != null) && (PercentageFinished != 1.0)) {
					_taskState = TaskState.NotCompleted;
				}
				else {
					_taskState = TaskState.Finished;
				}
			}
			PropertyChanged.Notify(this, string.Empty);
		}

		private void AbortThreadIfAllowed() {
			// Skipping the abort when one is already requested keeps repeated cancel requests from
			// aborting the thread twice.
			if ((_threadToCancel != null) && _threadToCancel.IsAlive && (_threadToCancel.ThreadState != ThreadState.AbortRequested)) {
				_threadToCancel.Abort();
			}
		}
	}
}
