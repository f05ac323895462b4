/*
 * Code-behind that loads the overlay's XAML and makes the caller-supplied calibration settings
 * view model its data context, so XAML bindings resolve against it.
 */
using System.Windows.Controls;


namespace Norlebex.PhonemeTest.UserInterface.Calibration
{
    /// <summary>
    /// Interaction logic for CalibrationSettingsOverlayView.xaml
    /// </summary>
    public partial class CalibrationSettingsOverlayView : UserControl
    {
        public CalibrationSettingsOverlayView(CalibrationSettingsViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
