using System.Diagnostics;

using Microsoft.Deployment.WindowsInstaller;

using Norlebex.Chinook.Installation.Common.CustomActions.Internal;

namespace Norlebex.Chinook.Helpers {
  public static class GeneralHelper {
    /// <summary>
    /// Prints a message to the user.
    /// Will not do anything while unit testing.
    /// </summary>
    [Conditional("DEBUG")]
    public static void DebugMessage(this Session session, string Message) {
      // Custom actions read this flag from CustomActionData; the box shows unless the key exists
      // and equals exactly "true", so "True" or "1" does not suppress it.
      if (session.CustomActionData.ContainsKey("isTestRunning") && session.CustomActionData ["isTestRunning"] == "true") {
        return;
      }

      System.Windows.Forms.MessageBox.Show(Message, " " +
        "@- Installer Custom Action -@ "
      );
    }

    /// <summary>
    /// Thin extension over WriteStatus so custom actions report progress through the session.
    /// </summary>
    public static void StatusMessage(this Session session, string status) {
      session.WriteStatus(status);
    }
  }
}
