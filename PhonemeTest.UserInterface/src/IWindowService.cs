/*
 * Creates dialog and workflow windows behind the IDialogWindow abstraction for callers.
 */
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface
{
    public interface IWindowService
    {
        IDialogWindow CreateDialogWindow();

        IDialogWindow CreateWorkflowWindow();
    }
}
