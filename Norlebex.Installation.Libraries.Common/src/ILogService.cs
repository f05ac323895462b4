/*
 * Logging contract with four severity levels, each taking a composite format string and its
 * arguments instead of a finished message.
 */
namespace Norlebex.Installation.Libraries.Common
{
    public interface ILogService
    {
        void DebugFormat(string format, params object[] args);

        void InfoFormat(string format, params object[] args);

        void WarnFormat(string format, params object[] args);

        void ErrorFormat(string format, params object[] args);
    }
}
