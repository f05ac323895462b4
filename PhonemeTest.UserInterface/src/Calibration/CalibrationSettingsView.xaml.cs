/*
 * Builds the calibration settings view, then sets the given view model as its binding source.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Calibration
{
    public partial class CalibrationSettingsView
    {
        public CalibrationSettingsView(CalibrationSettingsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
