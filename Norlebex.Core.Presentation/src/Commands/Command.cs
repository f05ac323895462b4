/*
 * Delegate-based commands: Command<T> runs a supplied action and asks a supplied predicate whether
 * it may run, and Command fixes T to Object.
 */
using System;
using System.Diagnostics;

namespace Norlebex.Core.Presentation.Commands
{
    public class Command<T> : CommandBase<T>
    {
        private readonly Action<T> _executeMethod;

        private readonly Func<T, Boolean> _canExecuteMethod;

        public Command(Action<T> executeMethod)
            : this(executeMethod, null)
        {
        }

        public Command(Action<T> executeMethod, Func<T, Boolean> canExecuteMethod)
        {
            // Either delegate may be null, but not both.
            if (executeMethod == null && canExecuteMethod == null)
            {
                throw new ArgumentException("At least one method has to be specified");
            }

            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        [DebuggerStepThrough]
        public override Boolean CanExecute(T parameter)
        {
            // Without a predicate, the command can always execute.
            return _canExecuteMethod == null || _canExecuteMethod(parameter);
        }

        [DebuggerStepThrough]
        public override void Execute(T parameter)
        {
            // When only a predicate was supplied, Execute does nothing.
            if (_executeMethod == null)
            {
                return;
            }

            _executeMethod(parameter);
        }
    }

    /// <summary>
    /// Non-generic form whose delegates accept any object as the parameter.
    /// </summary>
    public class Command : Command<Object>
    {
        public Command(Action<Object> executeMethod, Func<Object, Boolean> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }

        public Command(Action<Object> executeMethod)
            : base(executeMethod)
        {
        }
    }
}
