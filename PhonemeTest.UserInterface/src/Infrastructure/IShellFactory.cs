using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Infrastructure
{
    /// <summary>
    /// Creates the main shell: a window when standalone, the bare view when hosted in Noah.
    /// </summary>
    public interface IShellFactory
    {
        UIElement CreateShell();
    }
}
