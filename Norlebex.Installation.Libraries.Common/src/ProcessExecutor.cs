/*
 * Runs an external program and blocks until it exits, returning its exit code. The two-argument
 * form starts it with a hidden window and otherwise default start settings. The callback form
 * turns off shell execution, redirects both streams and passes each non-blank line to the matching
 * action as it arrives.
 */
using System;
using System.Diagnostics;

namespace Norlebex.Installation.Libraries.Common
{
    public class ProcessExecutor : IProcessExecutor
    {
        public int Execute(string fullPath, string parameters)
        {
            var startInfo = GetProcessStartInfo(fullPath, parameters);

            var process = Process.Start(startInfo);

            // Waits with no timeout, so a program that never exits hangs the caller.
            process.WaitForExit();

            return process.ExitCode;
        }

        public int Execute(string fullPath, string parameters, Action<string> outputMessageAction, Action<string> errorMessageAction)
        {
            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(fullPath)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    Arguments = string.Join(" ", parameters)
                };

                // Handlers are attached before Start so no line is missed; null Data, which is
                // raised when a stream closes, and blank lines are filtered out.
                process.ErrorDataReceived += (sender, args) =>
                {
                    if (IsLineEmpty(args.Data) == false)
                    {
                        errorMessageAction(args.Data);
                    }
                };

                process.OutputDataReceived += (sender, args) =>
                {
                    if (IsLineEmpty(args.Data) == false)
                    {
                        outputMessageAction(args.Data);
                    }
                };

                process.Start();

                // Both streams are read at the same time after Start, so neither pipe can fill up
                // and stall the child.
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();

                // The parameterless WaitForExit also waits for the redirected streams to reach end
                // of file, so every callback has run before the exit code is returned.
                process.WaitForExit();

                return process.ExitCode;
            }
        }

        private bool IsLineEmpty(string line)
        {
            // A line is empty when it is null or holds only newlines and whitespace; for example "
            // \r\n" is empty, while " x " is not.
            return (line == null) || string.IsNullOrEmpty(line.Replace(Environment.NewLine, string.Empty).Trim());
        }

        private ProcessStartInfo GetProcessStartInfo(string fullPath, string parameters)
        {
            return new ProcessStartInfo
            {
                FileName = fullPath,
                Arguments = parameters,
                WindowStyle = ProcessWindowStyle.Hidden,
            };
        }
    }
}
