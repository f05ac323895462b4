/*
 * Base class for typed commands. It implements the untyped WPF ICommand by converting the Object
 * parameter to T and forwarding it to the abstract typed CanExecute and Execute. Subclasses call
 * RaiseCanExecuteChanged to raise CanExecuteChanged.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Norlebex.Core.Presentation.Commands
{
    public abstract class CommandBase<T> : ICommand<T>
    {
        private static readonly Boolean IsValueType = typeof(T).IsValueType;

        private static readonly Boolean IsNullable = (Nullable.GetUnderlyingType(typeof(T)) != null);

        public Boolean CanExecuteIfParameterIsNull
        {
            get;
            set;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        [DebuggerStepThrough]
        Boolean ICommand.CanExecute(Object parameter)
        {
            // A null cannot become a non-nullable value type, so CanExecuteIfParameterIsNull
            // decides instead. For example, T = int with a null parameter returns that flag, while
            // T = int? falls through and the typed CanExecute receives null.
            if (parameter == null && IsValueType && !IsNullable)
            {
                return CanExecuteIfParameterIsNull;
            }
            return CanExecute(GetSafeCastedParameter(parameter));
        }

        [DebuggerStepThrough]
        void ICommand.Execute(Object parameter)
        {
            Execute(GetSafeCastedParameter(parameter));
        }

        #endregion

        #region IRaiseCanExecuteChanged Members

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        #endregion

        #region ICommand<T> Members

        public abstract Boolean CanExecute(T parameter);

        [DebuggerStepThrough]
        public abstract void Execute(T parameter);

        #endregion
        protected virtual void OnCanExecuteChanged()
        {
            // The handler is copied to a local first, so the null check and the call use the same
            // delegate.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected T GetSafeCastedParameter(Object parameter)
        {
            if (parameter != null)
            {
                if (parameter is T || parameter.GetType().IsAssignableFrom(typeof(T)))
                {
                    return (T)parameter;
                }
            }
            // A null parameter, or one of an unrelated type, yields default(T); for example, T =
            // int with a string argument gives 0.
            return default(T);
        }
    }
}
