/*
 * WPF application class whose constructor loads the App.xaml definitions.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
