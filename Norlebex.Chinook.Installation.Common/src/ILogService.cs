/*
 * Leveled logging contract; the Format methods take composite format strings with arguments, while
 * Debug takes a finished message.
 */
namespace Norlebex.Chinook.Installation.Common
{
    public interface ILogService
    {
        void Debug(string message);
        void DebugFormat(string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void WarnFormat(string format, params object[] args);
        void ErrorFormat(string format, params object[] args);
    }
}
