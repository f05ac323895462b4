namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
    /// <summary>
    /// Represents base on the "Label" presentation in the event analytics.
    /// The static properties provide some predefined and standard actions.
    /// </summary>
    public class AnalyticsEventLabel : IAnalyticsParameter
    {
        private readonly string _label;

        /// <summary>
        /// The constructor is private and no static instances are declared here, so no label can be
        /// created outside this class.
        /// </summary>
        private AnalyticsEventLabel(string label)
        {
            _label = label;
        }

        public string Value => _label;
    }
}
