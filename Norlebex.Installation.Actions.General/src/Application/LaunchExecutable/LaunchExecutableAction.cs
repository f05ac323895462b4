/*
 * Runs the executable given by FullPath with the optional Parameters and reports its exit code as
 * ProcessResult. Execute checks that the file exists, hands it to the IProcessExecutor and returns
 * Success whatever the exit code is. A missing file or any exception is logged and shown to the
 * user through ShowFailureAndSetStatus. The result then depends on CARollbackOff: NotExecuted when
 * it is "1", Failure otherwise.
 */
using System;
using System.Globalization;
using System.IO;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;
using ActionResult = Microsoft.Deployment.WindowsInstaller.ActionResult;

namespace Norlebex.Installation.Actions.General.Application.LaunchExecutable
{
    public class LaunchExecutableAction : ICustomAction
    {
        public LaunchExecutableAction() : this(new ProcessExecutor())
        {
        }

        /// <summary>
        /// Takes the executor that runs the process. The public constructor supplies a new
        /// ProcessExecutor, and code inside the assembly can pass another implementation.
        /// </summary>
        internal LaunchExecutableAction(IProcessExecutor processExecutor)
        {
            _processExecutor = processExecutor.ArgumentNotNull("processExecutor");
        }

        [InputParameter("FullPath", Required = true)]
        public string FullPath { get; set; }

        [InputParameter("Manufacturer", Required = false)]
        public string Manufacturer { get; set; }

        [InputParameter("Parameters", Required = false)]
        public string Parameters { get; set; }

        [InputParameter("CARollbackOff", Required = false, Default = "0")]
        public string DisableRollback { get; set; }

        [OutputParameter("ProcessResult")]
        public string ProcessResult { get; set; }
        private readonly IProcessExecutor _processExecutor;

        public ActionResult Execute(IActionContext context)
        {
            try
            {
                context.Status(LocalizationIds.StatusStartLaunchExecutableAction);
                if (File.Exists(FullPath))
                {
                    context.InfoFormat("File '{0}' exists, going to execute with parameters {1}", FullPath, Parameters);
                    int result = _processExecutor.Execute(FullPath, Parameters);
                    context.InfoFormat("Process result = {0}", result);
                    // Written with the invariant culture, so an exit code such as -1 becomes "-1"
                    // regardless of the machine's number format.
                    ProcessResult = result.ToString(CultureInfo.InvariantCulture);
                    return ActionResult.Success;
                }

                // Reached only when the file is missing. The exception is built just to be logged
                // and is never thrown.
                context.ErrorFormat("Error in LaunchExecutableAction: {0}", new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, "{0} could not be found", FullPath)));
                ShowFailureAndSetStatus(context, Manufacturer);
            }
            catch (Exception exception)
            {
                context.ErrorFormat("Error in LaunchExecutableAction: {0}", exception);
                ShowFailureAndSetStatus(context, Manufacturer);
            }

            if (RollbackIsDisabled())
            {
                context.ErrorFormat("Rollback is disabled");
                return ActionResult.NotExecuted;
            }

            return ActionResult.Failure;
        }

        private static void ShowFailureAndSetStatus(IActionContext context, string manufacturer)
        {
            context.Status(LocalizationIds.StatusLaunchExecutableActionFailed); // 'Executable failed to launch'
            context.ShowMessage(LocalizationIds.MessageLaunchExecutableActionFailed, MessageIconType.Error, manufacturer);
        }
        
        private bool RollbackIsDisabled()
        {
            // Only the exact string "1" disables rollback. The default "0", null or any other
            // value leaves Failure as the result.
            return DisableRollback == "1";
        }
    }
}
