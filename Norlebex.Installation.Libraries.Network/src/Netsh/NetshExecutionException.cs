/*
 * Thrown when netsh exits with a nonzero code; the message holds its arguments.
 */
using System;

namespace Norlebex.Installation.Libraries.Network.Http.Netsh
{
    public class NetshExecutionException : Exception
    {
        public NetshExecutionException(string command)
            : base(command)
        {
        }
    }
}
