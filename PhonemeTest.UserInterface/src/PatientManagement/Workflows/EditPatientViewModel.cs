using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows
{
    /// <summary>
    /// View model associated with the <see cref="EditPatientView"/>
    /// </summary>
    public class EditPatientViewModel
    {
        /// <summary>
        /// Store a reference to the views controller (part of application services)
        /// </summary>
        private readonly IViewsController _viewsController;

        /// <summary>
        /// Store a reference to the patient management view model part of application services
        /// </summary>
        private readonly IPatientManagementService _patientManagementService;

        private IPatient _patient;

        /// <summary>
        /// Store a reference to the ViewsController and the patient management service
        /// </summary>
        /// <param name="viewsController">The ViewsController.</param>
        /// <param name="patientManagementService">The patient management view model part of application services.</param>
        public EditPatientViewModel(IViewsController viewsController, IPatientManagementService patientManagementService)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");

            // SaveCommand is enabled only while the patient is valid, and is re-checked whenever
            // the patient raises PropertyChanged.
            SaveCommand = new Command(SaveCommandExecute, SaveCommandCanExecute);            
            CancelCommand = new Command(CancelCommandExecute);
        }

        /// <summary>
        /// Throws if Patient has not been set yet.
        /// </summary>
        private bool SaveCommandCanExecute(object arg)
        {
            return Patient.IsValid;
        }


        private void SaveCommandExecute(object obj)
        {
            // A new patient is handed to the service whole. For an edit, only PersonalData is
            // copied onto the stored patient before Save, so other changes made to the copy are
            // dropped.
            if (IsNewPatient)
            {
                _patientManagementService.AddNewPatient(Patient);
            }
            else
            {
                _patientManagementService.CurrentPatient.PersonalData = Patient.PersonalData;
                _patientManagementService.CurrentPatient.Save();
            }
            _viewsController.HideOverlay();
        }

        private void CancelCommandExecute(object obj)
        {
            
            _viewsController.HideOverlay();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patient is new one.
        /// </summary>
        public bool IsNewPatient { get; set; }

        /// <summary>
        /// Gets or sets the patient.
        /// </summary>      
        public IPatient Patient
        {
            get { return _patient; }
            set
            {
                _patient = value;
                // Every assignment adds another handler, and an old patient keeps its handler
                // after being replaced; a null value throws here.
                _patient.PropertyChanged += (sender, args) => SaveCommand.RaiseCanExecuteChanged();
            } 
        }


        /// <summary>
        /// Gets the save command.
        /// </summary>
        public Command SaveCommand { get; set; }
        
        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; set; }
        
    }



}
