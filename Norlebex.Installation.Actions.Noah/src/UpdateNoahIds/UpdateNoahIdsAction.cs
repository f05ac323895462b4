/*
 * Runs the UpdNoah.exe tool at FullPath with Parameters, through an IProcessExecutor, to update
 * Noah with a ManufacturerID. Execute first checks that the file exists, then runs it and treats
 * only the exit code "0" as success. A missing file, a nonzero code or any exception each logs an
 * error, shows a dialog filled with OrgProductName and Manufacturer, and returns NotExecuted. The
 * exit code is also exposed through the ProcessResult output parameter.
 */
using System;
using System.Globalization;
using System.IO;

using Microsoft.Deployment.WindowsInstaller;

using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Noah.NoahActions.UpdateNoahIds
{
    /// <summary>
    /// Custom action to update the Noah database with the ManufacturerID for a module
    /// </summary>
    public class UpdateNoahIdsAction : ICustomAction
    {
        /// <summary>
        /// The executor that starts the tool. It is fixed at construction, so another executor can
        /// be passed in through the internal constructor.
        /// </summary>
        private readonly IProcessExecutor _processExecutor;

        /// <summary>
        /// Builds the action with a real ProcessExecutor.
        /// </summary>
        public UpdateNoahIdsAction()
            : this(new ProcessExecutor())
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UpdateNoahIdsAction"/> class.</summary>
        /// <param name="processExecutor">The process executor.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="processExecutor" /> is <see langword="null" />.</exception>
        internal UpdateNoahIdsAction(IProcessExecutor processExecutor)
        {
            // ArgumentNotNull returns the value it checks, so a null executor fails here rather
            // than later in Execute.
            _processExecutor = processExecutor.ArgumentNotNull("processExecutor");
        }

        /// <summary>Gets or sets the path to UpdNoah.exe</summary>
        [InputParameter("FullPath", Required = true)]
        public string FullPath { get; set; }

        [InputParameter("Manufacturer", Required = false)]
        public string Manufacturer { get; set; }

        [InputParameter("OrgProductName", Required = false)]
        public string OrgProductName { get; set; }

        [InputParameter("Parameters", Required = false)]
        public string Parameters
        {
            get;
            set;
        }

        /// <summary>
        /// Set only when the tool actually runs. It stays unchanged if the file is missing or the
        /// executor throws.
        /// </summary>
        [OutputParameter("ProcessResult")]
        public string ProcessResult { get; set; }
        
        public ActionResult Execute(IActionContext context)
        {
            ActionResult retVal;
            try
            {
                context.Status(LocalizationIds.StatusUpdateNoahIdsActionWorking);

                // File.Exists returns false for a null or empty path, so a missing FullPath also
                // takes this branch.
                if (!File.Exists(FullPath))
                {
                    context.Status(LocalizationIds.StatusUpdateNoahIdsActionFailed);

                    context.ErrorFormat("UpdateNoahIds failed: {0} not found.", FullPath);
                    context.ErrorFormat("Dialog shows error: " + LocalizationIds.MessageUpdateNoahIdsActionFailedFileNotFound, OrgProductName, Manufacturer);
                    context.ShowMessage(LocalizationIds.MessageUpdateNoahIdsActionFailedFileNotFound, MessageIconType.Error, OrgProductName, Manufacturer);
                    retVal = ActionResult.NotExecuted;
                }
                else
                {
                    context.InfoFormat("Updating Noah's globob.stg: {0}", FullPath);
                    // The tool's numeric result is turned into text with the invariant culture, so
                    // the comparison with "0" below does not depend on the machine's number
                    // format.
                    ProcessResult = _processExecutor.Execute(FullPath, Parameters).ToString(CultureInfo.InvariantCulture);
                    // Only exactly "0" counts as success. A result of 1 becomes "1" and goes to
                    // the failure dialog.
                    if (ProcessResult == "0")
                    {
                        context.InfoFormat("Process exit code: " + ProcessResult);
                        context.InfoFormat("UpdateNoahIds completed successfully.");
                        context.Status(LocalizationIds.StatusUpdateNoahIdsActionSuccessful);
                        retVal = ActionResult.Success;
                    }
                    else
                    {
                        context.Status(LocalizationIds.StatusUpdateNoahIdsActionFailed);
                        context.ErrorFormat("Process exit code: {0}", ProcessResult);
                        context.ErrorFormat("UpdateNoahIds failed.");

                        context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageUpdateNoahIdsActionFailed, OrgProductName, Manufacturer);
                        context.ShowMessage(LocalizationIds.MessageUpdateNoahIdsActionFailed, MessageIconType.Error, OrgProductName, Manufacturer);
                        retVal = ActionResult.NotExecuted;
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches exceptions from the status call, File.Exists, the executor and the
                // dialog calls alike.
                context.ErrorFormat("Error in UpdateNoahIds: {0}", ex);
                context.ErrorFormat("Dialog shows error: {0}", LocalizationIds.MessageUpdateNoahIdsActionFailed, OrgProductName, Manufacturer);
                context.ShowMessage(LocalizationIds.MessageUpdateNoahIdsActionFailed, MessageIconType.Error, OrgProductName, Manufacturer);
                retVal = ActionResult.NotExecuted;
            }
            // Every branch assigns retVal, and each failure path returns NotExecuted rather than
            // Failure.
            return retVal;
        }
    }
}
