/*
 * Checks the COM apartment state of the calling thread. One method throws
 * InvalidOperationException naming the actual state unless it is STA; the other just returns
 * whether it is STA.
 */
using System;
using System.Threading;

namespace Norlebex.Installation.Libraries.Common.Threading
{
    public static class ThreadingHelper
    {
        public static void EnsureRunningOnSTAThread()
        {
            ApartmentState threadApartmentState = Thread.CurrentThread.GetApartmentState();

            if (threadApartmentState != ApartmentState.STA)
            {
                throw new InvalidOperationException(
                    Format.Invariant(
                        @"Thread in ApartmentState {0} but method requires it to be in ApartmentState STA", threadApartmentState));
            }
        }

        public static bool IsSTAThread()
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA;
        }
    }
}
