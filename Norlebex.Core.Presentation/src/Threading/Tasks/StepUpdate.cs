/*
 * Tracks progress through a fixed number of steps, where each unfinished step can own a nested
 * StepUpdate with its own step count. Step changes and sub-step creation are guarded by a
 * per-instance lock. Names, state, info, cancellation and PropertyChanged subscriptions are passed
 * up to the parent. PercentageFinished adds the current step's sub-progress to the completed
 * steps, recursing through nested levels, and each step change asks the parent to raise the
 * percentage-changed notification.
 */
using System;
using System.ComponentModel;
using Norlebex.Core.Presentation.Threading.Tasks;

namespace Norlebex.Core.Presentation.Threading.Tasks
{
    internal sealed class StepUpdate : IStepUpdate, IInternalTaskUpdate
    {
        private readonly int _stepCount;

        private readonly object _syncObject = new object();
        private int _currentStep;

        private readonly IInternalTaskUpdate _parent;
        /// <summary>
        /// One slot per step, indexed by the step number that was current when InitializeSteps
        /// created the child.
        /// </summary>
        private readonly StepUpdate[] _subStepUpdates;

        internal StepUpdate(IInternalTaskUpdate parentTask, int stepCount)
        {
            Guard.ArgumentNotNull(parentTask, "parentTask");

            // Zero is allowed. Such an update reports 1.0 finished and cannot create sub-steps.
            if (stepCount < 0)
                throw new ArgumentOutOfRangeException(Format.Invariant("Step count {0} not allowed", stepCount));

            _stepCount = stepCount;
            _parent = parentTask;
            _subStepUpdates = new StepUpdate[stepCount];
        }

        public void StepHasBeenPerformed()
        {
            int newStep;
            
            lock (_syncObject)
            {
                newStep = _currentStep + 1;

                // Counting past the step count throws and leaves the current step unchanged.
                if (newStep > _stepCount)
                    throw new InvalidOperationException(Format.Invariant("Max step count has been specified with {0}. Current step cannot be increased to {1}.", _stepCount, newStep));
                
                _currentStep = newStep;
            }
            
            // The notification is raised after the lock is released.
            RaisePercentageFinishedChanged();
        }

        public void SetProgress(int stepCount)
        {
            lock (_syncObject)
            {
                // Only the upper bound is checked, so progress may also be set back to an earlier
                // step.
                if (stepCount > _stepCount)
                    throw new InvalidOperationException(Format.Invariant("Max step count has been specified with {0}. Current step cannot be increased to {1}.", _stepCount, stepCount));
                
                _currentStep = stepCount;
            }

            RaisePercentageFinishedChanged();
        }

        public void UpdateCurrentInfo(object currentInfo)
        {
            _parent.UpdateCurrentInfo(currentInfo);
        }

        public void SetStartPercentage(double startPercentage)
        {
            _parent.SetStartPercentage(startPercentage);
        }
        
        public void SetPercentage(double percentage)
        {
            _parent.SetPercentage(percentage);
        }

        public bool AbortOnCancelRequest 
        {
            get { return _parent.AbortOnCancelRequest; }
            set { _parent.AbortOnCancelRequest = value; }
        }

        public IStepUpdate InitializeSteps(int stepCount)
        {
            StepUpdate subStepUpdate;

            lock (_syncObject)
            {
                // A sub-step attaches to the current step, so none can be created once the last
                // step is done.
                if(_currentStep >= _stepCount)
                    throw new InvalidOperationException("No sub steps can be created if all steps have been performed");

                if (_subStepUpdates[_currentStep] != null)
                    throw new InvalidOperationException("Sub Step already initialized");

                // Passes this instance as the parent, so the child's calls go up through this
                // level to the root update.
                subStepUpdate = new StepUpdate(this, stepCount);
                
                _subStepUpdates[_currentStep] = subStepUpdate;
            }

            return subStepUpdate;
        }

        public void RaisePercentageFinishedChanged()
        {
            _parent.RaisePercentageFinishedChanged();
        }

        public string Name
        {
            get { return _parent.Name; }
        }

        public TaskState State
        {
            get { return _parent.State; }
        }

        public object CurrentInfo 
        {
            get { return _parent.CurrentInfo; }
        }

        public double PercentageFinished
        {
            get
            {
                // Nested levels take their own locks inside this one, always parent before child.
                lock (_syncObject)
                {
                    if (_stepCount > 0)
                    {
                        // Example: with 4 steps, current step 1 and a sub-step half finished, the
                        // result is 1/4 + 0.25 × 0.5 = 0.375.
                        var increment = (1.0 / _stepCount);

                        // Divided rather than multiplied by the increment, so all steps give exactly 1.0.
                        var currentStepPercentage = ((double)_currentStep / _stepCount);
                        
                        if (_currentStep < _stepCount)
                        {
                            // Only the slot at the current step is read, so sub-steps of earlier,
                            // completed steps no longer count.
                            var subStep = _subStepUpdates[_currentStep];
                            
                            if (subStep != null)
                                currentStepPercentage += increment * subStep.PercentageFinished;
                        }

                        return currentStepPercentage;
                    }

                    return 1.0;
                }
            }
        }

        public TimeSpan ExecutionTime 
        {
            get { return _parent.ExecutionTime; }
        }

        public void RequestCancel()
        {
            _parent.RequestCancel();
        }

        /// <summary>
        /// Subscribing here subscribes to the parent's event; this instance raises nothing itself.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _parent.PropertyChanged += value; }
            remove { _parent.PropertyChanged -= value; }
        }
    }
}
