/*
 * Base for custom actions that check the installer running mode and their parameters before doing
 * work. Execute first checks the current mode against the supported modes, then reads and
 * validates Parameters, then calls ExecuteInternal. A rejected mode, an invalid parameter set, or
 * an exception while reading parameters or running the action is logged through Session and
 * returned as ActionResult.Failure.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public abstract class CustomActionBase<TParameters> : ICustomAction
        where TParameters : class, ICustomActionParameters
    {
        private readonly RunningModes _supportedRunningModes;

        /// <summary>
        /// Both session and parameters must be non-null, otherwise ArgumentNullException is thrown
        /// before any field is set.
        /// </summary>
        protected CustomActionBase(ISession session, TParameters parameters, RunningModes supportedRunningModes)
        {
            Parameters = parameters.ArgumentNotNull("parameters");
            Session = session.ArgumentNotNull("session");

            _supportedRunningModes = supportedRunningModes;
        }

        public ActionResult Execute()
        {
            var currentMode = Session.IsDeferred ? RunningModes.Deferred : RunningModes.Immediate;
            // The current mode is a single bit, so it passes only if that bit is set in the
            // supported flags. Example: supported Immediate (1) while deferred (2) gives 2 & 1 =
            // 0, which is not 2, so the action fails; with Both (3), 2 & 3 = 2 passes.
            if ((currentMode & _supportedRunningModes) != currentMode)
            {
                Session.DebugFormat("Running mode {0} not supported by this custom action", currentMode);
                return ActionResult.Failure;
            }

            bool validationResult;
            try
            {
                Session.DebugFormat("Read parameters of action {0}", this);

                // A false result and a thrown exception both end in Failure, but only the
                // exception path logs the exception details.
                validationResult = Parameters.ReadParameters();
            }
            catch (Exception ex)
            {
                Session.ErrorFormat("Failed to validate parameters of action {0}: {1}", this, ex);
                return ActionResult.Failure;
            }
            if (!validationResult)
            {
                Session.ErrorFormat("Parameters of custom action {0} are not valid", this);
                return ActionResult.Failure;
            }

            Session.DebugFormat("Execute action {0}", this);
            try
            {
                return ExecuteInternal();
            }
            catch (Exception e)
            {
                Session.ErrorFormat("Failed to execute action {0}: {1}", this, e);
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Derived actions put their work here. It runs only after the mode and parameters were
        /// accepted, and it may throw, because Execute logs the exception and maps it to Failure.
        /// </summary>
        protected internal abstract ActionResult ExecuteInternal();

        protected TParameters Parameters { get; private set; }

        protected ISession Session { get; private set; }
    }
}
