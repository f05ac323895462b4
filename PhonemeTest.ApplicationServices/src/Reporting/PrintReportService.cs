/*
 * Offers a command that prints a session report by creating, initializing and running a
 * PrintReportWorkflow. Report data with no language is first given the global language setting.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Settings;

namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
    public class PrintReportService : IPrintReportService
    {
        private readonly IGlobalSettings _globalSettings;
        private readonly IWorkflowFactory _workflowFactory;

        public PrintReportService(IWorkflowFactory workflowFactory, IGlobalSettings globalSettings)
        {
            _globalSettings = globalSettings;
            _workflowFactory = workflowFactory.ArgumentNotNull("workflowFactory");
            PrintSessionReportCommand = new Command<IPrintReportData>(PrintSessionReportCommandExecute);
        }
        
        public ICommand<IPrintReportData> PrintSessionReportCommand { get; private set; }
        

        private void PrintSessionReportCommandExecute(IPrintReportData testResultInfo)
        {
            // This changes the data object passed in: a null Language is replaced with the global
            // setting before the workflow sees it, and the object keeps that value afterwards.
            if (testResultInfo.Language == null)
            {
                testResultInfo.Language = _globalSettings.Language;
            }

            // Each print creates a new workflow instance, which is initialized with the report
            // data before Run.
            _workflowFactory.CreateWorkflow<PrintReportWorkflow>()
                       .Initialize(testResultInfo)
                       .Run();
        }
    }
}
