/*
 * Holds a flag recording whether a dispatch is pending. Each method swaps the flag atomically and
 * returns true only if that call changed its value.
 */
using System.Threading;

namespace Norlebex.Core.Presentation.Threading
{
    public sealed class DispatchRecord
    {
        private const int DispatchRecordedFlag = 1;
        private const int DispatchNotRecordedFlag = 0;
        private int _dispatchRecorded;

        public bool ResetDispatchRequiredFlag()
        {
            return Interlocked.Exchange(ref _dispatchRecorded, DispatchNotRecordedFlag) == DispatchRecordedFlag;
        }

        public bool RegisterRequiredDispatch()
        {
            return Interlocked.Exchange(ref _dispatchRecorded, DispatchRecordedFlag) == DispatchNotRecordedFlag;
        }
    }
}
