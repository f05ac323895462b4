/*
 * Creates named mutexes with the plain Mutex constructor, reporting whether the name was new.
 */
using System.Threading;

namespace Norlebex.Core.Threading
{
	public class DefaultMutexFactory: INamedMutexFactory
	{
		public Mutex CeateMutex(bool initiallyOwned, string name, out bool createdNew)
		{
			return new Mutex(initiallyOwned, name, out createdNew);
		}
	}
}
