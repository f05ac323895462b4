/*
 * Adds the log folder and disposal to the configuration members.
 */
using System;

namespace Norlebex.Core.Logging.Infrastructure
{
	public interface ILogFacilitiesManager : ILogFacilitiesManagerConfiguration, IDisposable
	{
		string LogFolder { get; }
	}
}
