using System;

namespace Norlebex.General.Analytics
{
	/// <summary>
	/// A running timed event; Complete reports it, Cancel drops it.
	/// </summary>
	public interface ITimedEventScope : IDisposable
	{
		void Complete();

		void Cancel();
	}
}
