using System.Windows;

namespace Norlebex.PhonemeTest.ManagedLauncher
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Loads the markup in App.xaml; the resource dictionary there is empty.
            InitializeComponent();
        }
    }
}
