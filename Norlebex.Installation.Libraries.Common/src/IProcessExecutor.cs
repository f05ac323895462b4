/*
 * Contract for running an external program and getting its exit code, optionally handing each
 * output and error line to callbacks.
 */
using System;

namespace Norlebex.Installation.Libraries.Common
{
    public interface IProcessExecutor
    {
        int Execute(string fullPath, string parameters);

        int Execute(string fullPath, string parameters, Action<string> outputMessageAction,
                    Action<string> errorMessageAction);
    }
}
