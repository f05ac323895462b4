using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows
{
    /// <summary>
    /// The patient detail view
    /// </summary>
    public partial class EditPatientView
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EditPatientView"/> class.
        /// </summary>
        public EditPatientView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditPatientView"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public EditPatientView(EditPatientViewModel viewModel) : this()
        {
            // The view model is set after InitializeComponent, so bindings declared in XAML
            // resolve against it.
            DataContext = viewModel;
        }
        #endregion
    }
}
