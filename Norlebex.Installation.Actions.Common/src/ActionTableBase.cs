/*
 * Runs an installer custom action. It wraps the raw installer session together with the caller's
 * resource manager, builds the reader/writer factory, and hands both to an executor for the action
 * type. Before that, it can pause so a debugger can be attached.
 */
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common.Internal;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common
{
    public abstract class ActionTableBase
    {
        protected static ActionResult ExecuteAction<TAction>(IResourceManager resourceManager, Session realSession)
            where TAction : class, ICustomAction, new()
        {
            // The debugger prompt comes before the session wrapper is built, so a debugger
            // attached here can step through the wrapper's mode and culture detection too.
            LaunchDebugger(realSession, typeof(TAction));
            ISession session = new SessionWrapper(resourceManager, realSession);
            IReaderWriterFactory readerWriterFactory = new ReaderWriterFactory();
            var actionExecutor = new ActionExecutor<TAction>(session, readerWriterFactory);
            return actionExecutor.Execute();
        }

        private static void LaunchDebugger(Session session, System.Type actionType)
        {
            // The prompt appears only while the named single instance exists; otherwise execution
            // continues with no dialog at all.
            if (SingleInstance.SingleInstanceExists("BreakOnCustomActionExecution"))
            {
                DialogResult breakOnCustomActionResult = MessageBox.Show(
                    Format.Invariant(" {0}\n\n Start debugger?", actionType.Name),
                         " @- Installer Custom Action -@ ", MessageBoxButtons.YesNo);
                if (breakOnCustomActionResult == DialogResult.Yes)
                {
                    System.Diagnostics.Debugger.Launch();
                }
            }
        }
    }
}
