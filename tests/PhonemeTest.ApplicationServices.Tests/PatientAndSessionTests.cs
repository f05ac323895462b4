/*
 * End-to-end tests of patient and session management through the application services in a Host,
 * with one Dialogs object answering every user-interface controller. Dialogs answers each dialog
 * from its public fields: Confirm for confirmations and edits, File and Extension for export and
 * import paths. Tests flip those fields between commands to steer each outcome. Errors shown to
 * the user are recorded by a Calls<IExceptionHandlingWorkflowController> so tests can count them.
 * The tests take a patient through add, edit, export, delete and import, and sessions through
 * creation, storage, export and deletion. A last test changes the database's SessionData ids
 * directly to check that saving still works.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Session.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
using Norlebex.PhonemeTest.Domain.Session;
using Xunit;
using PhonemeTest.TestSupport;

namespace PhonemeTest.ApplicationServices.Tests
{
    // The dialogs of the user interface as a user answers them.
    public class Dialogs : IAddPatientWorkflowController, IEditPatientWorkflowController, IDeletePatientWorkflowController,
        IExportPatientWorkflowController, IImportPatientWorkflowController, IDeleteSessionWorkflowController, IExportSessionWorkflowController, ISessionController
    {
        /// <summary>
        /// The answer to every confirmation and edit dialog; false makes the command act as if the
        /// user cancelled.
        /// </summary>
        public bool Confirm = true;
        /// <summary>
        /// Records the last patient export path and supplies the path for import and for session
        /// export; null cancels a session export.
        /// </summary>
        public string File;
        /// <summary>
        /// Appended to the proposed export path; null appends nothing, because string concatenation
        /// treats null as empty.
        /// </summary>
        public string Extension;
        /// <summary>
        /// Fills in fixed names, then returns Confirm, so with Confirm false the new patient is
        /// discarded.
        /// </summary>
        public bool EditNewPatient(IPatient patient) { patient.PersonalData.LastName = "Fernandez"; patient.PersonalData.FirstName = "Ana"; return Confirm; }
        public bool EditPatient(IPatient patient) { patient.PersonalData.City = "Aarhus"; return Confirm; }
        public bool AskUserForDeleteConfirmation(IPatient patient) { return Confirm; }
        public bool AskUserForDeleteConfirmation(ISessionEnvelope sessionEnvelope) { return Confirm; }
        /// <summary>
        /// Returns the offered folder and file name plus Extension and also stores the result in
        /// File, so a later import reads back the same path.
        /// </summary>
        public string BrowseForExportingPatient(string filePath, string fileName) { return File = Path.Combine(filePath, fileName) + Extension; }
        public string BrowseForImportingPatient(string filePath) { return File; }
        /// <summary>
        /// File holds a bare file name here, so the session export goes into the offered folder
        /// under that name.
        /// </summary>
        public string BrowseForExportingSession(string filePath, string fileName) { return File == null ? null : Path.Combine(filePath, File); }

        // The user quits the session at once and keeps it, as the quit dialog offers.
        public void ShowOverviewScreen(ISessionWizard wizard)
        {
            // Both actions are posted to the current dispatcher at the same priority, so they run
            // in posting order: the shutdown attempt first, then the confirmation of quitting.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => ((IShutdownSupportedWorkflow)wizard).TryShutdownWorkflow()));
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => wizard.ConfirmQuitSessionCommand.Execute(null)));
        }

        public void ShowSessionManagement() { }
        public void ShowSessionResults() { }
    }

    public class PatientAndSessionTests
    {
        static Host Host(Dialogs dialogs, Calls<IExceptionHandlingWorkflowController> errors)
        {
            var host = new Host();
            // The one Dialogs instance is registered under each interface it implements, so every
            // controller the services resolve is this object and its fields drive them all.
            foreach (var type in typeof(Dialogs).GetInterfaces()) host.Container.RegisterSingletonInstanceOf(type, dialogs);
            // Routes error reporting into the recorder, so tests can count ShowMessage calls.
            host.Use(errors.Object);
            return host;
        }

        [Fact]
        public void PatientIsAddedEditedExportedDeletedAndImportedBack()
        {
            var dialogs = new Dialogs();
            var errors = new Calls<IExceptionHandlingWorkflowController>();
            using (var host = Host(dialogs, errors))
            {
                var service = host.Get<IPatientManagementService>();
                var repository = host.Get<IPatientRepository>();
                service.CreatePatientCommand.Execute(null);
                var patient = service.CurrentPatient;
                Assert.Equal("Fernandez", repository.FindAll().Single().PersonalData.LastName);
                // A cancelled add leaves the patient added before it current.
                dialogs.Confirm = false;
                service.CreatePatientCommand.Execute(null);
                // The cancelled add must not replace the current patient with a discarded one.
                Assert.Same(patient, service.CurrentPatient);
                dialogs.Confirm = true;

                service.EditPatientCommand.Execute(null);
                // The edit is checked in a fresh read from the repository, so it must have been
                // saved, not just changed in memory.
                Assert.Equal("Aarhus", repository.Find(patient.Id).PersonalData.City);

                // The anonymous export's file name carries "Client" in place of the names.
                dialogs.Extension = ".anonymous_pptest";
                service.ExportPatientCommand.Execute(null);
                var anonymous = Directory.GetFiles(host.Environment.ExportFolder, "*.anonymous_pptest").Single();
                // The anonymous export builds its own file name as today's date in yyyyMMdd form,
                // then "-Client-", then the patient id and the extension.
                Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + "-Client-" + patient.Id + ".anonymous_pptest", Path.GetFileName(anonymous));
                // One that cannot be written (its folder is missing) leaves the patient's details in place.
                dialogs.Extension = "/missing.anonymous_pptest";
                Assert.ThrowsAny<Exception>(() => service.ExportPatientCommand.Execute(null));
                // After the failed anonymous export, the patient must still carry the original
                // first name, last name and city.
                Assert.Equal(new[] { "Ana", "Fernandez", "Aarhus" }, new[] { patient.PersonalData.FirstName, patient.PersonalData.LastName, patient.PersonalData.City });
                dialogs.Extension = null;
                service.ExportPatientCommand.Execute(null);
                // With no extension added in the dialog, the plain export writes its file under
                // the chosen path with ".pptest" appended, so File is corrected to that name
                // before the check.
                dialogs.File += ".pptest";
                Assert.True(File.Exists(dialogs.File));

                dialogs.Confirm = false;
                // With Confirm false the delete is refused and the patient stays in the
                // repository.
                service.DeletePatientCommand.Execute(null);
                Assert.Single(repository.FindAll());
                dialogs.Confirm = true;
                service.DeletePatientCommand.Execute(null);
                Assert.Empty(repository.FindAll());
                Assert.Empty(service.Patients);

                // Import reads the file that the plain export just wrote, because
                // BrowseForImportingPatient returns File.
                service.ImportPatientCommand.Execute(null);
                var imported = repository.FindAll().Single();
                Assert.Equal(new[] { "Ana", "Fernandez", "Aarhus" }, new[] { imported.PersonalData.FirstName, imported.PersonalData.LastName, imported.PersonalData.City });
                // The imported patient keeps its data but is stored under a new id.
                Assert.NotEqual(patient.Id, imported.Id);

                // A file that holds no patient is reported and imports nothing.
                File.WriteAllText(dialogs.File, "no patient");
                service.ImportPatientCommand.Execute(null);
                // The failed import is reported once through the error controller, and no second
                // patient is added.
                Assert.Single(errors.Of("ShowMessage"));
                Assert.Single(service.Patients);
            }
        }

        [Fact]
        public void SessionIsCreatedFromTheDefaultConfigurationStartedExportedAndDeleted()
        {
            var dialogs = new Dialogs();
            using (var host = Host(dialogs, new Calls<IExceptionHandlingWorkflowController>()))
            {
                var patients = host.Get<IPatientManagementService>();
                var sessions = host.Get<ISessionManagementService>();
                // With no patient yet, creating a session is not allowed.
                Assert.False(sessions.CreateAndStartSessionCommand.CanExecute(null));
                patients.CreatePatientCommand.Execute(null);
                // With no session selected the view hands the commands a null session.
                Assert.False(sessions.DeleteSessionCommand.CanExecute(sessions.CurrentSession));
                Assert.False(sessions.ExportSessionCommand.CanExecute(sessions.CurrentSession));

                sessions.CreateAndStartSessionCommand.Execute(null);
                var envelope = sessions.CurrentSession;
                Assert.Equal("Default", envelope.Session.Configuration.Name);
                Assert.Equal("PhonemeTest 1.0.0.0", envelope.Session.AppNameAndVersion);
                var stored = host.Get<ISessionRepository>().FindAll(patients.CurrentPatient.Id).Single();
                Assert.Equal(envelope.Id, stored.Id);
                Assert.Equal("Default", host.Get<ISessionRepository>().Find(stored.Id).Configuration.Name);
                // An id that belongs to no stored session makes Find throw rather than return
                // null.
                Assert.Throws<ArgumentException>(() => host.Get<ISessionRepository>().Find(stored.Id + 1));

                // Each name is a bare file name, so both exports land in the export folder, one as
                // CSV and one as XML.
                foreach (var file in new[] { "session.csv", "session.xml" })
                {
                    dialogs.File = file;
                    sessions.ExportSessionCommand.Execute(envelope);
                }
                // The CSV export is checked for the configuration name, and the XML export for the
                // namespace the application writes.
                Assert.Contains("Default", File.ReadAllText(Path.Combine(host.Environment.ExportFolder, "session.csv")));
                Assert.Contains("http://www.norlebex.com/PhonemeTest", File.ReadAllText(Path.Combine(host.Environment.ExportFolder, "session.xml")));

                dialogs.Confirm = false;
                // The refused delete keeps the session both in the list and in storage.
                sessions.DeleteSessionCommand.Execute(envelope);
                Assert.Single(sessions.Sessions);
                dialogs.Confirm = true;
                sessions.DeleteSessionCommand.Execute(envelope);
                Assert.Empty(sessions.Sessions);
                Assert.Empty(host.Get<ISessionRepository>().FindAll(patients.CurrentPatient.Id));
            }
        }

        [Fact]
        public void TwoSessionsAreStoredWithTheirDataTheLastIsSelectedWithThePatientAndBothGoWithIt()
        {
            using (var host = Host(new Dialogs(), new Calls<IExceptionHandlingWorkflowController>()))
            {
                var patients = host.Get<IPatientManagementService>();
                var sessions = host.Get<ISessionManagementService>();
                patients.CreatePatientCommand.Execute(null);
                // ToArray forces the lazy Select to run, creating the two sessions in order and
                // keeping the envelope that was current after each one.
                var stored = new[] { 1, 2 }.Select(_ => { sessions.CreateAndStartSessionCommand.Execute(null); return sessions.CurrentSession; }).ToArray();

                // The patient as the database gives it, made current, opens its last session.
                var id = patients.CurrentPatient.Id;
                // Setting the patient freshly read from the repository as current is what the test
                // relies on to select its last session.
                patients.CurrentPatient = host.Get<IPatientRepository>().Find(id);
                // The patient's session envelopes come back in creation order.
                Assert.Equal(stored.Select(e => e.Id), patients.CurrentPatient.SessionEnvelopes.Select(e => e.Id));
                Assert.Equal(stored[1].Id, sessions.CurrentSession.Id);
                var repository = host.Get<ISessionRepository>();
                // The stored sessions keep the unique ids of the sessions that were created.
                Assert.Equal(stored.Select(e => e.Session.UniqueId), stored.Select(e => repository.Find(e.Id).UniqueId));

                // Deleting the patient through the repository must also delete its sessions, so
                // the stored session id no longer resolves.
                host.Get<IPatientRepository>().Delete(patients.CurrentPatient);
                Assert.Null(host.Get<IPatientRepository>().Find(id));
                Assert.Empty(repository.FindAll(id));
                Assert.Throws<ArgumentException>(() => repository.Find(stored[1].Id));
            }
        }

        // A database written over time may hold a session's data row under another id than the session's.
        [Fact]
        public void ASessionSavedAgainKeepsItsChangeWhenItsDataRowIdDiffersFromTheSessionId()
        {
            using (var host = Host(new Dialogs(), new Calls<IExceptionHandlingWorkflowController>()))
            {
                var patients = host.Get<IPatientManagementService>();
                var sessions = host.Get<ISessionManagementService>();
                patients.CreatePatientCommand.Execute(null);
                sessions.CreateAndStartSessionCommand.Execute(null);
                var envelope = sessions.CurrentSession;
                // Opens the SQL Server Compact database file in the data folder directly,
                // bypassing the repositories.
                using (var connection = new System.Data.SqlServerCe.SqlCeConnection { ConnectionString = "Data Source=" + Path.Combine(host.Environment.DataFolder, "Patients.sdf") })
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    // Moves every data row's id up by 10, so the session created above, with id n,
                    // now has its data under n + 10.
                    command.CommandText = "UPDATE SessionData SET Id = Id + 10";
                    command.ExecuteNonQuery();
                }

                // A change made after the ids were moved must survive a save and a new read by the
                // session's own id.
                envelope.Session.SetAppNameAndVersion("PhonemeTest 2.0.0.0");
                var repository = host.Get<ISessionRepository>();
                repository.Save(envelope, patients.CurrentPatient.Id);
                Assert.Equal("PhonemeTest 2.0.0.0", repository.Find(envelope.Id).AppNameAndVersion);
            }
        }
    }
}
