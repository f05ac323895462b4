/*
 * Creates a named Mutex and returns the createdNew flag through an out parameter.
 */
using System.Threading;

namespace Norlebex.Core.Threading
{
	public interface INamedMutexFactory
	{
		Mutex CeateMutex(bool initiallyOwned, string name, out bool createdNew);
	}
}
