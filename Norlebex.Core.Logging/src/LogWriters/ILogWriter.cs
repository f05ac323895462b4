/*
 * Every writer takes one entry at a time; MultiLogWriter fans an entry out to several writers.
 */
namespace Norlebex.Core.Logging.LogWriters
{
	public interface ILogWriter
	{
		void WriteLog(LogEventArgs logEntry);
	}
}
