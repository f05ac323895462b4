/*
 * Records the hosting mode and start tick; IsRunningInNoah and IsRunningStandalone are always
 * opposite.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    using System;

    public class IntegrationContext : IIntegrationContext
    {
        internal IntegrationContext(IntegrationMode integrationMode, Int32 startTime)
        {
            IntegrationMode = integrationMode;
            // Any mode other than RunningInNoah, including unknown values, counts as standalone.
            switch (integrationMode)
            {
                case IntegrationMode.RunningInNoah:
                    IsRunningInNoah = true;
                    IsRunningStandalone = false;
                    break;
                default:
                    IsRunningInNoah = false;
                    IsRunningStandalone = true;
                    break;
            }

            StartTime = startTime;
        }

        /// <summary>
        /// Environment.TickCount is milliseconds since system start and becomes negative after
        /// about 24.9 days of uptime.
        /// </summary>
        public IntegrationContext(IntegrationMode integrationMode)
            : this(integrationMode, Environment.TickCount)
        {
        }

        public bool IsRunningInNoah { get; private set; }

        public bool IsRunningStandalone { get; private set; }

        /// <summary>
        /// Start time measured with Environment.TickCount.
        /// </summary>
        public Int32 StartTime { get; private set; }

        public IntegrationMode IntegrationMode { get; private set; }
    }
}
