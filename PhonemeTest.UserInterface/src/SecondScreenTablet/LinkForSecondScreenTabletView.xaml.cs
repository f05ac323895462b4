/*
 * Code-behind for a user control that only loads its XAML markup and sets no data context.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.SecondScreenTablet
{
    public partial class LinkForSecondScreenTabletView : UserControl
    {
        public LinkForSecondScreenTabletView()
        {
            InitializeComponent();
        }
    }
}
