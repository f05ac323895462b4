/*
 * Gives the test wizard one object to bind to. Patient and SessionEnvelope are read from the
 * management services on every get, so they follow the current selection. TestInfo and the abort,
 * skip and help commands are taken from ITestController once, at construction. The test controller
 * is null-checked but not kept, and nothing here raises change notifications.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.Domain.Session;
using System.Windows.Input;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public class WizardViewModel : IWizardViewModel
    {
        #region private fields

        private readonly IPatientManagementService _patientManagementService;
        private readonly ISessionManagementService _sessionManagementService;

        #endregion

        public WizardViewModel(IPatientManagementService patientManagementService, ISessionManagementService sessionManagementService, ITestController testController)
        {
            Guard.ArgumentNotNull(testController, "testController");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService,"sessionManagementService");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");


            TestInfo = testController.TestInfo;
            AbortSessionCommand = testController.AbortSessionCommand;
            SkipTestCommand = testController.SkipTestCommand;
            ShowHelpCommand = testController.ShowHelpCommand;
        }

        #region public IWizardViewModel API

        /// <summary>
        /// Follows CurrentPatient, which can be null, as the status-bar checks in
        /// MainShellViewModel allow for.
        /// </summary>
        public IPatient Patient
        {
            get { return _patientManagementService.CurrentPatient; }
        }

        public ISessionEnvelope SessionEnvelope
        {
            get { return _sessionManagementService.CurrentSession; }
        }

        public ITestInfo TestInfo { get; private set; }
        public ICommand AbortSessionCommand { get; private set; }
        public ICommand SkipTestCommand { get; private set; }
        public ICommand ShowHelpCommand { get; private set; }

        #endregion
    }
}
