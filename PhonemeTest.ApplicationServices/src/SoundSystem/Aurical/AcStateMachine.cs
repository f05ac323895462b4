/*
 * Tracks the link to the Aurical device in one of three states: Undefined, LoggedIn and Connected.
 * Each of the four public Fire methods turns an event into one IAuricalAccessService call and a
 * state change, except an error in Undefined, which does nothing. Every Fire method goes through
 * UpdateStateMachine, which locks the instance so events are handled one at a time. The flag
 * passed to AcShutdown, AcRelease and AcConnect depends on the state before the event. A handler
 * throws InvalidOperationException for any other state value.
 */
using System;

using Norlebex.Core;
using Norlebex.Core.Logging;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{

    public class AcStateMachine 
    {
        /// <summary>
        /// Private, so events can only come in through the four Fire methods.
        /// </summary>
        private enum AuricalEvents
        {
            Shutdown,
            DeviceError,
            ConnectController,
            ReleaseController
        };

        private readonly ILogService _logService;
        /// <summary>
        /// After construction it changes only inside the lock, and only after the access call
        /// returns, so an exception from that call leaves the state as it was.
        /// </summary>
        private InternalConnectionStatus _connStatus;

        private readonly IAuricalAccessService _auricalAccess;


        public AcStateMachine([LogServiceName]ILogService logService, IAuricalAccessService auricalAccess)
        {
            _logService     = Guard.ArgumentNotNull(logService, "logService");
            _auricalAccess  = Guard.ArgumentNotNull(auricalAccess, "auricalAccess");

            _connStatus     = InternalConnectionStatus.Undefined;
         
        }
        public void FireFittingDeviceError()
        {
            UpdateStateMachine(AuricalEvents.DeviceError);
        }

        
        public void FireShutdown()
        {
            UpdateStateMachine(AuricalEvents.Shutdown);
        }

        public void FireConnectController()
        {
            UpdateStateMachine(AuricalEvents.ConnectController);
        }

        public void FireReleaseController()
        {
            UpdateStateMachine(AuricalEvents.ReleaseController);
        }
        
        /// <summary>
        /// Example: from Undefined, FireConnectController calls AcConnect(true) and moves to
        /// Connected. FireReleaseController then calls AcRelease(true) and moves to LoggedIn, and
        /// FireConnectController calls AcConnect(false). FireShutdown then calls AcShutdown(true)
        /// and returns to Undefined.
        /// </summary>
        private void UpdateStateMachine(AuricalEvents auricalEvent)
        {
            // Both log lines read _connStatus outside the lock, so with concurrent callers the
            // logged state may not be the one this event acted on.
            _logService.DebugFormat("AcStateMachine::UpdateStateMachine( In {0} do {1} ) Start", _connStatus, auricalEvent);
            lock (this) 
            {
                switch (auricalEvent)
                {
                    case AuricalEvents.DeviceError:
                        HandleErrorEvent();
                        break;
                    case AuricalEvents.Shutdown:
                        HandleShutdownEvent();
                        break;
                    case AuricalEvents.ConnectController:
                        HandleConnectEvent();
                        break;
                    case AuricalEvents.ReleaseController:
                        HandleReleaseEvent();
                        break;
                }
            }

            _logService.DebugFormat("AcStateMachine::UpdateStateMachine( In {0} do {1} ) End", _connStatus, auricalEvent);
        }


        /// <summary>
        /// From LoggedIn or Connected it calls AcShutdown(true) and falls back to Undefined. From
        /// Undefined it still calls AcShutdown, but with false, and the state stays Undefined.
        /// </summary>
        private void HandleShutdownEvent() 
        {
            switch (_connStatus) 
            {

                case InternalConnectionStatus.LoggedIn:
                case InternalConnectionStatus.Connected:
                    _auricalAccess.AcShutdown(true);
                    _connStatus = InternalConnectionStatus.Undefined;
                    break;

                case InternalConnectionStatus.Undefined:
                    _auricalAccess.AcShutdown(false);
                    break;

                // Reached only if _connStatus holds a value other than the three handled ones. The
                // exception leaves the Fire call, and the lock is released on the way out.
                default:
                    throw new InvalidOperationException("Error Invalid case reached ");

            }

        }

        /// <summary>
        /// An error in Undefined makes no access call at all, unlike shutdown. From LoggedIn or
        /// Connected it calls AcError and drops back to Undefined.
        /// </summary>
        private void HandleErrorEvent() 
        {
            /* Cleanup the current Aurical Environment and Logout  */

            switch (_connStatus) 
            {

                case InternalConnectionStatus.LoggedIn:
                case InternalConnectionStatus.Connected:
                    _auricalAccess.AcError();
                    _connStatus = InternalConnectionStatus.Undefined;
                    break;

                case InternalConnectionStatus.Undefined:
                    break;

                default:
                    throw new InvalidOperationException("Error Invalid case reached ");

            }
        }

        /// <summary>
        /// For all three handled states a release ends in LoggedIn, even when it starts from
        /// Undefined. AcRelease gets true only when the state was Connected.
        /// </summary>
        private void HandleReleaseEvent() 
        {
            /* Disconnect Aurical from the current Controller  */

            switch (_connStatus) 
            {

                case InternalConnectionStatus.Connected:
                    _auricalAccess.AcRelease(true);
                    _connStatus = InternalConnectionStatus.LoggedIn;
                    break;

                case InternalConnectionStatus.Undefined:
                case InternalConnectionStatus.LoggedIn:
                    _auricalAccess.AcRelease(false);
                    _connStatus = InternalConnectionStatus.LoggedIn;
                    break;

                default:
                    throw new InvalidOperationException("Error Invalid case reached ");

            }
        }

        /// <summary>
        /// For all three handled states a connect ends in Connected. AcConnect gets true only when
        /// the state was Undefined, and false from LoggedIn or from an already Connected state, so
        /// a repeated connect still reaches the access service.
        /// </summary>
        private void HandleConnectEvent()
        {
            /* We need to Connect if we have not done so  */

            switch (_connStatus) 
            {

                case InternalConnectionStatus.LoggedIn:
                case InternalConnectionStatus.Connected:
                    _auricalAccess.AcConnect(false);
                    _connStatus = InternalConnectionStatus.Connected;
                    break;

                case InternalConnectionStatus.Undefined:
                    _auricalAccess.AcConnect(true);
                    _connStatus = InternalConnectionStatus.Connected;
                    break;

                default:
                    throw new InvalidOperationException("Error Invalid case reached ");

            }


        }
    }
}
