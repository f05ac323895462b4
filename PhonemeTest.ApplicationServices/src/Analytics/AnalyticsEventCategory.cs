namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
    /// <summary>
    /// Defines an event category.
    /// The static properties provide some predefined and standard categories.
    /// </summary>
    public class AnalyticsEventCategory:IAnalyticsParameter
    {

        private readonly string _category;

        /// <summary>
        /// Private constructor limits categories to the predefined static instances in this class.
        /// </summary>
        private AnalyticsEventCategory(string category)
        {
            _category = category;
        }

        /// <summary>
        /// Some predefined and standard dimension event category.
        /// </summary>
        public static AnalyticsEventCategory Detection => DetectionField;

        public string Value => _category;

        /// <summary>
        /// "Detection" is the category text sent to the tracker for this instance.
        /// </summary>
        private static readonly AnalyticsEventCategory DetectionField = new AnalyticsEventCategory("Detection");
    }
}
