/*
 * Null-tolerant accessors used when the event tracker hands parameters and custom dimensions to a
 * tracker.
 */
using Norlebex.Core;

namespace Norlebex.PhonemeTest.ApplicationServices.Analytics.Extensions
{
    
    //#################################################
    #region Extensions
    //#################################################
    public static class AnalyticsCustomDimensionExtensions
    {
        public static int GetIndex(this IAnalyticsCustomDimension cd)
        {
            // A null dimension maps to index 0 instead of throwing.
            if (cd == null) return 0;
            return cd.Index;
        }
    }

    public static class AnalyticsParameterExtension
    {
        public static string GetValue(this IAnalyticsParameter parameter)
        {
            // A null parameter maps to a null value, so a missing label is passed on as null.
            if (parameter == null) return null;
            return parameter.Value;
        }
    }
    #endregion

}
