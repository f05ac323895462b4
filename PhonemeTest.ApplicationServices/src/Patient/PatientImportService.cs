/*
 * Starts the patient import workflow, either from a command that carries a file path or from
 * ImportPatient without one. Both routes go through OnImportPatient. It falls back to the
 * environment's export folder when no path is given, then creates, initializes and runs an
 * ImportPatientWorkflow.
 */
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    /// Service class for importing a patient from a file.
    /// </summary>
    public class PatientImportService : IPatientImportService
    {
        private readonly IEnvironment _environment;
        private readonly IWorkflowFactory _workflowFactory;

        public PatientImportService([NotNull] IEnvironment environment, [NotNull] IWorkflowFactory workflowFactory)
        {
            _environment = Guard.ArgumentNotNull(environment, "environment");
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            // The command is created once in the constructor, so ImportPatientCommand is never
            // null after construction.
            ImportPatientCommand = new Command<string>(OnImportPatient);
        }

        public ICommand<string> ImportPatientCommand
        {
            get;
            private set;
        }

        public void ImportPatient()
        {
            OnImportPatient(null);
        }

        private void OnImportPatient(string filePath)
        {
            // A null path, such as the one ImportPatient passes, is replaced by the export folder.
            filePath = filePath ?? _environment.ExportFolder;
            _workflowFactory.CreateWorkflow<ImportPatientWorkflow>().Initialize(filePath).Run();
        }
    }
}
