/*
 * Wraps an existing ICommand with an extra guard and an extra action that run in front of it.
 * CanExecute requires both the primary handler and the wrapped command to agree. Execute runs the
 * primary action, then checks again and runs the wrapped command if
 * OriginalCommandExecutePredicate allows it. The wrapped command's CanExecuteChanged is re-raised
 * until the wrapper is disposed.
 */
using System;
using System.Windows.Input;

namespace Norlebex.Core.Presentation.Commands
{
    public class CommandWrapper<T> : CommandBase<T>, IDisposable
    {
        private readonly ICommand _originalCommand;

        private Func<T, Boolean> _primaryCanExecuteHandler;

        public CommandWrapper(ICommand originalCommand)
        {
            _originalCommand = Guard.ArgumentNotNull(originalCommand, "originalCommand");
            // With these defaults, the wrapper behaves like the wrapped command until handlers are
            // assigned.
            _primaryCanExecuteHandler = _ => true;

            PrimaryExecuteHandler = _ => { };
            OriginalCommandExecutePredicate = _ => true;

            _originalCommand.CanExecuteChanged += UpdateCommandCanExecuteChanged;
        }

        public Func<T, Boolean> PrimaryCanExecuteHandler
        {
            get
            {
                return _primaryCanExecuteHandler;
            }
            set
            {
                _primaryCanExecuteHandler = value;
                // A new guard can change the CanExecute result, so listeners are notified at once.
                UpdateCommandCanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public Action<T> PrimaryExecuteHandler
        {
            get;
            set;
        }

        public Predicate<T> OriginalCommandExecutePredicate
        {
            get;
            set;
        }

        public override Boolean CanExecute(T parameter)
        {
            return _primaryCanExecuteHandler(parameter) && _originalCommand.CanExecute(parameter);
        }

        public override void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                PrimaryExecuteHandler(parameter);
            }
            // CanExecute is evaluated again because the primary action may have changed state. The
            // predicate can stop the wrapped command from running even though the primary action
            // ran.
            if (CanExecute(parameter) && OriginalCommandExecutePredicate(parameter))
            {
                _originalCommand.Execute(parameter);
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _originalCommand.CanExecuteChanged -= UpdateCommandCanExecuteChanged;
            }
        }
        #endregion

        private void UpdateCommandCanExecuteChanged(Object sender, EventArgs e)
        {
            RaiseCanExecuteChanged();
        }
    }

    public class CommandWrapper : CommandWrapper<Object>
    {
        public CommandWrapper(ICommand originalCommand)
            : base(originalCommand)
        {
        }
    }
}
