/*
 * Exposes two commands that make sure the configuration folder exists and then run either the load
 * or the edit configuration workflow on the test configuration file. Both commands ignore their
 * parameter and build the same folder path first.
 */
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.LoadConfiguration;
using System.IO;

namespace Norlebex.PhonemeTest.ApplicationServices.Configuration
{
    public class ConfigurationService : IConfigurationService
    {
        private readonly IEnvironment _environment;
        private readonly IWorkflowFactory _workflowFactory;

        public ConfigurationService(IWorkflowFactory workflowFactory,IEnvironment environment)
        {
            _environment = Guard.ArgumentNotNull(environment, nameof(environment));
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, nameof(workflowFactory));

            EditConfigurationCommand = new Command(EditConfigurationCommandExecute);
            LoadConfigurationCommand = new Command(LoadConfigurationCommandExecute);
        }

        public ICommand EditConfigurationCommand { get; private set; }

        public ICommand LoadConfigurationCommand { get; private set; }

        private void LoadConfigurationCommandExecute(object obj)
        {
            // Path.Combine joins the two names, e.g. "App" and "Config" give App\Config on
            // Windows. An absolute ConfigFolder is returned unchanged, which drops AppName.
            var configPath = Path.Combine(_environment.AppName, _environment.ConfigFolder);
            // CreateDirectory does nothing when the folder exists, so the workflow can assume the
            // folder is there.
            Directory.CreateDirectory(configPath);
            _workflowFactory.CreateWorkflow<LoadConfigurationWorkflow>().Initialize(configPath,_environment.TestConfigFileName).Run();
        }

        private void EditConfigurationCommandExecute(object obj)
        {
            var configPath = Path.Combine(_environment.AppName, _environment.ConfigFolder);
            Directory.CreateDirectory(configPath);

            // A new workflow instance is created for each execution and must be initialized with
            // the folder and file name before Run.
            _workflowFactory.CreateWorkflow<EditConfigurationWorkflow>().Initialize(configPath,_environment.TestConfigFileName).Run();
        }
    }
}
