/*
 * Exposes a continue command and a settable boolean flag for an initial instruction view.
 */
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.UserInterface.InitialInstruction
{
    public interface IInitialInstructionViewModel
    {
        Command ContinueCommand { get; }

        bool IsInitialInstructionHasBeenSeenChecked { get; set; }
    }
}
