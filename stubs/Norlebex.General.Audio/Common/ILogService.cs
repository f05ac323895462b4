// Stand-in for Norlebex.General.Audio.Common.ILogService of the in-house sound mixer library (it fronts
// the sound device and is not served): the log the mixer writes to.
using System;

namespace Norlebex.General.Audio.Common
{
	public interface ILogService
	{
		void Debug(object message);

		void Info(object message);

		void Error(object message, Exception t);
	}
}
