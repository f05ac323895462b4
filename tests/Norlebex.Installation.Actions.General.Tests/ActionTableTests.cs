/*
 * Runs GetUniqueInstallSubDirectory through its ActionTable entry on immediate and deferred
 * sessions. An immediate session takes its input from a property and writes its output as a
 * property. A deferred session, made with "--deferred", takes its input from CustomActionData,
 * only logs its output and sets no property.
 */
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

namespace Norlebex.Installation.Actions.General.Tests
{
    // Each action runs through its ActionTable entry on a session built as the runner builds it.
    public class ActionTableTests
    {
        private static Session CreateSession(params string[] arguments)
        {
            return CustomActionRunner.Program.CreateSession(arguments);
        }

        [Fact]
        public void ImmediateActionReadsItsPropertiesAndWritesItsOutputs()
        {
            // The install path ends in a separator, and its last folder name, Target, is the
            // expected result.
            Session session = CreateSession("INSTALLDIR=/opt/Elroto/Target/");

            Assert.Equal(ActionResult.Success, ActionTable.GetUniqueInstallSubDirectory(session));
            Assert.Equal("Target", session["UniqueInstallSubDir"]);
        }

        [Fact]
        public void DeferredActionReadsCustomActionDataAndSetsNoProperties()
        {
            Session session = CreateSession("--deferred", "INSTALLDIR=/opt/Elroto/Target/");

            Assert.Equal(ActionResult.Success, ActionTable.GetUniqueInstallSubDirectory(session));
            // In deferred mode the result shows up only as an info log line.
            Assert.Contains("@@@@ I: UniqueInstallSubDirectory is Target", session.LogLines);
            // A deferred run must set no property at all.
            Assert.Empty(session.SetProperties);
        }

        [Fact]
        public void MissingRequiredInputFailsDeferredBeforeTheActionRunsAndReadsEmptyWhenImmediate()
        {
            Session deferred = CreateSession("--deferred");
            Assert.Equal(ActionResult.Failure, ActionTable.GetUniqueInstallSubDirectory(deferred));
            // The entry fails before the action runs, so the log ends with the missing-input
            // error.
            Assert.Equal("@@@@ E: Required input parameter INSTALLDIR not in session", deferred.LogLines[deferred.LogLines.Count - 1]);

            // A missing property reads as "", so the action itself runs and fails on the empty path.
            Session immediate = CreateSession();
            Assert.Equal(ActionResult.Failure, ActionTable.GetUniqueInstallSubDirectory(immediate));
            // The error line comes from the action itself, which shows that it did run on the
            // empty path.
            Assert.Contains(immediate.LogLines, line => line.StartsWith("@@@@ E: Error in GetUniqueInstallSubDirectoryAction"));
        }
    }
}
