/*
 * Code-behind that loads its XAML and binds it to a caller-supplied calibration settings view
 * model, the same type the settings overlay view takes.
 */
using System.Windows.Controls;


namespace Norlebex.PhonemeTest.UserInterface.Calibration
{
    /// <summary>
    /// Interaction logic for SpectralCheckDetailsView.xaml
    /// </summary>
    public partial class SpectralCheckDetailsView : UserControl
    {
        public SpectralCheckDetailsView(CalibrationSettingsViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
