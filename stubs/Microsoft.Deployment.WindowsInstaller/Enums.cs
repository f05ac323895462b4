// Stands in for the WiX DTF enums and attribute of Microsoft.Deployment.WindowsInstaller that custom
// actions use, with Windows Installer's values.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult
    {
        Success,
        SkipRemainingActions,
        UserExit,
        Failure,
        NotExecuted,
    }

    public enum InstallRunMode
    {
        Scheduled = 16,
        Rollback = 17,
        Commit = 18,
    }

    public enum InstallMessage
    {
        ActionStart = 0x08000000,
    }

    public enum MessageResult
    {
        None = 0,
    }

    /// <summary>
    /// Marks a public static ActionResult method taking a Session as a custom action entry point.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }
}
