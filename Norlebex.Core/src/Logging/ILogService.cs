/*
 * Declares a logging contract tied to one Category. It has a check flag for each level from Debug
 * to Fatal, and for each level there are writers that take a message, a message with an exception,
 * or a format string with arguments.
 */
using System;

namespace Norlebex.Core.Logging
{
	public interface ILogService
	{
		string Category
		{
			get;
		}

		bool IsDebug
		{
			get;
		}

		bool IsInfo
		{
			get;
		}

		bool IsWarning
		{
			get;
		}

		bool IsError
		{
			get;
		}

		bool IsFatal
		{
			get;
		}

		void Debug(object message);

		void Info(object message);

		void Warn(object message);

		void Error(object message);

		void Fatal(object message);

		void Debug(object message, Exception t);

		void Info(object message, Exception t);

		void Warn(object message, Exception t);

		void Error(object message, Exception t);

		void Fatal(object message, Exception t);

		void DebugFormat(string format, params object[] args);

		void InfoFormat(string format, params object[] args);

		void WarnFormat(string format, params object[] args);

		void ErrorFormat(string format, params object[] args);

		void FatalFormat(string format, params object[] args);
	}
}
