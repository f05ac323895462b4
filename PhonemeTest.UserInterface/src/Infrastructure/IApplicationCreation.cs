using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Infrastructure
{
    /// <summary>
    /// Creates the WPF application object of the user interface.
    /// </summary>
    public interface IApplicationCreation
    {
        Application CreateApplication();
    }
}
