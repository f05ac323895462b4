/*
 * Creates or opens named manual-reset events; TryOpenEvent returns a bool and hands the event back
 * through an out parameter.
 */
using System.Threading;

namespace Norlebex.Core.Threading
{
	public interface INamedManualResetEventFactory
	{
		ManualResetEvent CreateEvent(bool initialState, string name);

		ManualResetEvent OpenEvent(string name);

		bool TryOpenEvent(string name, out ManualResetEvent manualResetEvent);
	}
}
