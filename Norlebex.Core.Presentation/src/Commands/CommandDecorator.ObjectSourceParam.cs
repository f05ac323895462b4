/*
 * Fixes the decorator's source parameter type to object and hands the command and converter
 * straight to the base.
 */
namespace Norlebex.Core.Presentation.Commands {
    public class CommandDecorator<TTargetParam> : CommandDecorator<TTargetParam, object> {
        public CommandDecorator(ICommand<TTargetParam> baseCommand, System.Func<object, TTargetParam> parameterFunc)
            : base(baseCommand, parameterFunc) {}
    }
}
