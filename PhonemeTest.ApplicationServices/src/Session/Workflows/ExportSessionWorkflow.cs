/*
 * Exports the current session to a file the user picks: as XML through the public data serializer,
 * or otherwise as CSV through the session result export service. Initialize chooses the starting
 * folder, and the export path stored in the global settings wins over the passed path whenever it
 * is non-empty. After an export, the chosen file's folder is written back to that setting, so the
 * next export starts where the last one ended. Both exporters read CurrentSession from the session
 * management service at run time, so a current session must exist when the workflow runs.
 */
using System;
using System.IO;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain.Serialization.Export;


namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
    public class ExportSessionWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IExportSessionWorkflowController _controller;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ISessionResultExportService _sessionResultExportService;
        private readonly IPublicDataSerializationService _publicDataSerializationService;
        /// <summary>
        /// Starting folder and suggested file name that are handed to the browse dialog.
        /// </summary>
        private string _filePath;
        private string _fileName;
        private readonly IEnvironment _environment;
        private readonly IGlobalSettings _globalSettings;

        public ExportSessionWorkflow([LogServiceNameAttribute]  ILogService logService,
                                     IWorkflowRegistrationManagement workflowRegistrationManagement, ISessionManagementService sessionManagementService,
                                     ISessionResultExportService sessionResultExportService, IPublicDataSerializationService publicDataSerializationService,
                                    IExportSessionWorkflowController controller, IEnvironment environment, IGlobalSettings globalSettings) : base(logService, workflowRegistrationManagement)
        {
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _sessionResultExportService = Guard.ArgumentNotNull(sessionResultExportService, "sessionResultExportService");
            _publicDataSerializationService = Guard.ArgumentNotNull(publicDataSerializationService, "publicDataSerializationService");
            _controller = Guard.ArgumentNotNull(controller, "controller");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
        }

        public ExportSessionWorkflow Initialize(string filePath, string fileName)
        {
            // A stored path such as D:\Exports overrides any filePath argument; only a null or
            // empty stored path lets filePath through.
            _filePath = String.IsNullOrEmpty(_globalSettings.ApplicationExportPath) ? filePath : _globalSettings.ApplicationExportPath;
             
            _fileName = fileName;

            SetAsInitialized();

            return this;
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with exporting a session");
           
            // A null or empty return is treated as the user canceling the dialog.
            string savePath = _controller.BrowseForExportingSession(_filePath, _fileName);

            if (String.IsNullOrEmpty(savePath))
            {
                LogService.DebugFormat("User canceled exporting session");
                return WorkflowResult.Canceled;
            }

            LogService.DebugFormat("User wants to export the selected session");
             
            // The comparison is exact and case-sensitive, so report.XML, like any other extension,
            // goes to CSV.
            if(Path.GetExtension(savePath) == ".xml")
            {
                ExportXml(savePath);
            }
            else
            {
                ExportCsv(savePath);
            }
            
            // The folder is cut at the last backslash, so C:\Data\s.xml gives C:\Data. With no
            // backslash (-1), or one only at index 0, the setting is left unchanged.
            var endPath = savePath.LastIndexOf("\\", StringComparison.Ordinal);
            if (endPath > 0)
                _globalSettings.ApplicationExportPath = savePath.Remove(endPath);

            return WorkflowResult.Successful;
        }

        /// <summary>
        /// Creates the target folder when it is missing, then writes through a stream that
        /// FileMode.Create creates or truncates and that the using block disposes even if
        /// serialization throws.
        /// </summary>
        private void ExportXml(string filePath)
        {
            string directoryName = Path.GetDirectoryName(filePath);

            if (directoryName != null && !Directory.Exists(directoryName))
            {
                // create directory if it does not exist
                Directory.CreateDirectory(directoryName);
            }

            using (Stream xmlStream = new FileStream(filePath, FileMode.Create))
            {
                _publicDataSerializationService.Serialize(_sessionManagementService.CurrentSession.Session, xmlStream, true);
                
            }
        }

        private void ExportCsv(string filePath)
        {
            // Passes the whole envelope, plus the environment's internal-installation flag, to the
            // CSV exporter.
            _sessionResultExportService.Export(_sessionManagementService.CurrentSession, filePath, _environment.IsInternalInstallation);
        }
    }
}
