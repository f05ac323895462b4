/*
 * Lets callers ask a command to raise its CanExecuteChanged notification.
 */
namespace Norlebex.Core.Presentation.Commands {
    public interface IRaiseCanExecuteChanged {
        void RaiseCanExecuteChanged();
    }
}
