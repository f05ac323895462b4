/*
 * Builds the about view's generated content, then makes the supplied view model its binding
 * source.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.About
{
    public partial class AboutView
    {
        public AboutView(AboutViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
