using System;

namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
    /// <summary>
    /// Represents base on the "Action" presentation in the event analytics.
    /// The static properties provide some predefined and standard actions.
    /// </summary>
    public class AnalyticsEventAction:IAnalyticsParameter
    {
        private readonly string _action;

        /// <summary>
        /// Private constructor limits actions to the predefined static instances declared in this
        /// class.
        /// </summary>
        private AnalyticsEventAction(string action)
        {
            _action = action;
        }

         /// <summary>
        /// Some predefined and standard dimension event action.
        /// </summary>
        public static AnalyticsEventAction Completed => CompletedField;

        public string Value => _action;

        /// <summary>
        /// The string "Completed" is what reaches the tracker as the event action text.
        /// </summary>
        private static readonly AnalyticsEventAction CompletedField = new AnalyticsEventAction("Completed");
    }
}
