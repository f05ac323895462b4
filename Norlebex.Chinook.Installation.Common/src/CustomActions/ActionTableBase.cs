/*
 * Runs one installer custom action. It may break into a debugger, wraps the raw installer session
 * in a SessionWrapper that logs and translates, lets the factory build the action from that
 * wrapper, and returns the action's result.
 */
using System;
using System.Diagnostics;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Chinook.Installation.Common.Localization;

namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public abstract class ActionTableBase
    {
        protected static ActionResult ExecuteAction(
            IResourceManager resourceManager,
            Session realSession,
            Func<ISession, ICustomAction> customActionFactory)
        {
            LaunchDebugger(realSession);
            ISession session = new SessionWrapper(resourceManager, realSession);

            var customAction = customActionFactory(session);
            return customAction.Execute();
        }

        private static void LaunchDebugger(Session session)
        {
            // The debugger starts only when the named mutex cannot be newly created here, which
            // SingleInstanceExists reports as true.
            if (SingleInstance.SingleInstanceExists("BreakOnFittingSWLaunch"))
            {
                Debugger.Launch();
            }
        }
    }
}
