/*
 * Contract turning an axis value, format string, unit and culture into label text.
 */
using System.Globalization;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public interface ICustomLabelFormatter
    {
        string FormatLabel(double value, string formatString, string unit, CultureInfo culture);
    }
}
