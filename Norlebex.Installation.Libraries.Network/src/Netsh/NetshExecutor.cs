/*
 * Runs netsh with an argument string through an IProcessExecutor, sending each output line to the
 * log as info and each error line as error, then logs the exit code.
 */
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Libraries.Network.Http.Netsh
{
    public class NetshExecutor
    {
        private const string NetshExecutableName = "netsh";

        private readonly IProcessExecutor _processExecutor;

        public NetshExecutor(IProcessExecutor processExecutor)
        {
            _processExecutor = processExecutor;
        }

        public NetshExecutor() :
            this(new ProcessExecutor())
        {
        }

        public void Execute(ILogService logService, string arguments)
        {
            int result = _processExecutor.Execute(NetshExecutableName, arguments, s => logService.InfoFormat(s),
                s => logService.ErrorFormat(s));

            logService.InfoFormat("\"netsh {0}\" result = {1}", arguments, result);
            // Only zero counts as success, so callers learn of failure only through the exception.
            if (result != 0)
            {
                throw new NetshExecutionException(arguments);
            }
        }
    }
}
