/*
 * Exposes a command that creates a SaveLogfilesWorkflow through the injected workflow factory,
 * initializes it and runs it. The command parameter is ignored.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;


namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    /// <summary>
    /// Service for saving logfiles to the Desktop
    /// </summary>
    class SaveLogfilesService : ISaveLogfilesService
    {
        private readonly IWorkflowFactory _workflowFactory;

        public SaveLogfilesService(IWorkflowFactory workflowFactory)
        {
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            SaveLogfilesToDesktopCommand = new Command(new Action<object>(SaveLogfilesToDesktopExecute));
        }

        public System.Windows.Input.ICommand SaveLogfilesToDesktopCommand { get; private set; }

        private void SaveLogfilesToDesktopExecute(object parameter)
        {
            // A new workflow is created on each execution, so no workflow state carries over
            // between runs of the command.
            var workflow = _workflowFactory.CreateWorkflow<SaveLogfilesWorkflow>().Initialize();
            workflow.Run();
        }
    }
}
