/*
 * Formats axis labels, showing every value above 3 as ">3" and formatting the rest normally; for
 * example, 3 prints as 3 and 3.01 prints as ">3".
 */
using System.Globalization;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class GainCompressionCustomLabelFormatter : ICustomLabelFormatter
    {
        public string FormatLabel(double value, string formatString, string unit, CultureInfo culture)
        {
            if (value > 3 )
            {
                return ">3";
            }
            else
                return value.ToString(formatString, culture);
        }
    }
}
