/*
 * Immutable index and value pairs for analytics custom dimensions; the private constructor makes
 * the two static instances the only ones, and both use slot 11, so they act as alternative values
 * of one fitting-type dimension.
 */
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
    /// <summary>
    /// Defines a custom dimension for tracking events.
    /// The static properties provide some predefined and standard custom dimensions.
    /// </summary>
    public class AnalyticsCustomDimension : IAnalyticsCustomDimension
    {
        private readonly int _index;

        private readonly string _value;

        private AnalyticsCustomDimension(int index, string value)
        {
            _index = index;
            _value = value;
        }

        public int Index => _index;

        public string Value => _value;

        public static AnalyticsCustomDimension FollowUpFitting => FollowUpFittingField;

        public static AnalyticsCustomDimension NewFitting => NewFittingField;

        /// <summary>
        /// Both predefined instances share this slot, so a new value for the same dimension would
        /// reuse this constant.
        /// </summary>
        private const int FittingTypeIndex = 11;
        private static readonly AnalyticsCustomDimension FollowUpFittingField = new AnalyticsCustomDimension(FittingTypeIndex, "Follow-up");
        private static readonly AnalyticsCustomDimension NewFittingField = new AnalyticsCustomDimension(FittingTypeIndex, "New Fitting");
    }
}
