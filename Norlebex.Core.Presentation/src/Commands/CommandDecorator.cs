/*
 * Exposes an ICommand<TTargetParam> as a command taking a reference-type TSourceParam. Each
 * parameter is mapped through a supplied function before the wrapped command is called. The
 * decorator re-raises the wrapped command's CanExecuteChanged as its own until it is disposed.
 */
using System;

namespace Norlebex.Core.Presentation.Commands
{
    public class CommandDecorator<TTargetParam, TSourceParam> : CommandBase<TSourceParam>, IDisposable
        where TSourceParam : class
    {
        private readonly ICommand<TTargetParam> _baseCommand;

        private readonly Func<TSourceParam, TTargetParam> _parameterFunc;

        public CommandDecorator(ICommand<TTargetParam> baseCommand, Func<TSourceParam, TTargetParam> parameterFunc)
        {
            _baseCommand = baseCommand;
            _parameterFunc = parameterFunc;

            // This subscription keeps the decorator reachable from the wrapped command; Dispose
            // removes it.
            _baseCommand.CanExecuteChanged += OnBaseCommandCanExecuteChanged;
        }

        public override Boolean CanExecute(TSourceParam parameter)
        {
            return _baseCommand.CanExecute(GetRealParameter(parameter));
        }

        public override void Execute(TSourceParam parameter)
        {
            var originalParameter = GetRealParameter(parameter);
            _baseCommand.Execute(originalParameter);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _baseCommand.CanExecuteChanged -= OnBaseCommandCanExecuteChanged;
            }
        }

        protected virtual void OnBaseCommandCanExecuteChanged(Object sender, EventArgs e)
        {
            RaiseCanExecuteChanged();
        }

        private TTargetParam GetRealParameter(Object parameter)
        {
            // Without a mapping function, the wrapped command always receives
            // default(TTargetParam). A parameter that is not a TSourceParam is passed to the
            // function as null.
            return _parameterFunc == null ? default(TTargetParam) : _parameterFunc(parameter as TSourceParam);
        }
    }
}
