/*
 * Typed counterpart of the WPF ICommand, adding CanExecute and Execute overloads that take T.
 */
namespace Norlebex.Core.Presentation.Commands {
    using System.Windows.Input;

    public interface ICommand<T> : ICommand {
        bool CanExecute(T parameter);
        void Execute(T parameter);
    }
}
