/*
 * Wraps a command so that each Execute runs inside a scope: a disposable is obtained from a
 * callback before the wrapped command runs, and it is disposed afterwards even if that command
 * throws. CanExecute and CanExecuteChanged pass through, with the wrapper as the event sender. A
 * callback such as UpdatingState.MarkAsUpdating fits this shape and marks state for exactly the
 * length of the command. The generic class does the same for ICommand<T>, covering both the typed
 * and the object overloads.
 */
using System;
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Commands
{
    public class DisposableWrappedCommand : ICommand, IRaiseCanExecuteChanged
    {
        private readonly ICommand _wrappedCommand;
        /// <summary>
        /// Invoked once per Execute; a null result is allowed, since using skips Dispose on null.
        /// </summary>
        private readonly Func<IDisposable> _disposableCallback;

        public DisposableWrappedCommand(ICommand wrappedCommand, Func<IDisposable> disposableCallback)
        {
            Guard.ArgumentNotNull(wrappedCommand, "wrappedCommand");
            Guard.ArgumentNotNull(disposableCallback, "disposableCallback");

            _wrappedCommand = wrappedCommand;
            // The handler captures this wrapper, so the wrapped command keeps it reachable for as
            // long as it holds the subscription.
            _wrappedCommand.CanExecuteChanged += (sender, args) => OnCanExecuteChanged();
            _disposableCallback = disposableCallback;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _wrappedCommand.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            using (_disposableCallback.Invoke())
            {
                _wrappedCommand.Execute(parameter);
            }
        }

        private void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing when the wrapped command lacks IRaiseCanExecuteChanged; otherwise the
        /// wrapped command's event reaches this wrapper's listeners through the subscription made
        /// in the constructor.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var raiseChanged = _wrappedCommand as IRaiseCanExecuteChanged;
            if (raiseChanged != null)
                raiseChanged.RaiseCanExecuteChanged();
        }
    }

    public class DisposableWrappedCommand<T> : ICommand<T>, ICommand, IRaiseCanExecuteChanged
    {
        private readonly ICommand<T> _wrappedCommand;
        private readonly Func<IDisposable> _disposableCallback;

        public DisposableWrappedCommand(ICommand<T> wrappedCommand, Func<IDisposable> disposableCallback)
        {
            Guard.ArgumentNotNull(wrappedCommand, "wrappedCommand");
            Guard.ArgumentNotNull(disposableCallback, "disposableCallback");

            _wrappedCommand = wrappedCommand;
            _wrappedCommand.CanExecuteChanged += (sender, args) => OnCanExecuteChanged();
            _disposableCallback = disposableCallback;
        }

        /// <summary>
        /// The object overloads go through the wrapped command's ICommand implementation, and the
        /// explicit cast throws at run time if it has none.
        /// </summary>
        public void Execute(object parameter)
        {
            using (_disposableCallback.Invoke())
            {
                ((ICommand)_wrappedCommand).Execute(parameter);
            }
        }

        public bool CanExecute(object parameter)
        {
            return ((ICommand)_wrappedCommand).CanExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter)
        {
            return _wrappedCommand.CanExecute(parameter);
        }

        public void Execute(T parameter)
        {
            using ( _disposableCallback.Invoke() )
            {
                _wrappedCommand.Execute(parameter);
            }
        }

        private void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if ( null != handler )
                handler(this, EventArgs.Empty);
        }

        public void RaiseCanExecuteChanged()
        {
            var raiseChanged = _wrappedCommand as IRaiseCanExecuteChanged;
            if (raiseChanged != null)
                raiseChanged.RaiseCanExecuteChanged();
        }
    }
}
