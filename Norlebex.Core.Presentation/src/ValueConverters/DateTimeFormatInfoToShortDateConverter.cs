using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This converter converts a <see cref="DateTimeFormatInfo"/> instance into a valid 
    /// string DateTime format specifier for short date, keeping the order of day, month
    /// and year and the date separator of the given instance.
    /// </summary>
    public class DateTimeFormatInfoToShortDateConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dateTimeFormat = value as DateTimeFormatInfo;
            if (dateTimeFormat == null)
            {
                // DoNothing leaves the target value unchanged instead of writing a default.
                return Binding.DoNothing;
            }

            // Upper-casing makes 'd'/'D' and 'M'/'m' comparable. IndexOf finds each letter's first
            // use, and a missing letter gives -1, which sorts it first.
            var shortDateCorrected = dateTimeFormat.ShortDatePattern.ToUpper(CultureInfo.InvariantCulture);
            var iDay = shortDateCorrected.IndexOf('D');
            var iMonth = shortDateCorrected.IndexOf('M');
            var iYear = shortDateCorrected.IndexOf('Y');
            var dateSeparator = dateTimeFormat.DateSeparator;

            // An empty separator falls back to a dot, for example "dd.MM.yyyy".
            if (string.IsNullOrEmpty(dateSeparator))
            {
                dateSeparator = ".";
            }

            // Day first
            if (iDay < iMonth)
            {
                // Month before Year
                if (iMonth < iYear)
                {
                    return "dd" + dateSeparator + "MM" + dateSeparator + "yyyy";
                }

                // month last
                if (iDay < iYear)
                {
                    // Day, then year, then month.
                    return "dd" + dateSeparator + "yyyy" + dateSeparator + "MM";
                }

                // year first
                return "yyyy" + dateSeparator + "dd" + dateSeparator + "MM";
            }

            // month first
            if (iDay < iYear)
            {
                // For example, "M/d/yyyy" gives "MM/dd/yyyy".
                return "MM" + dateSeparator + "dd" + dateSeparator + "yyyy";
            }

            if (iMonth < iYear)
            {
                return "MM" + dateSeparator + "yyyy" + dateSeparator + "dd";
            }

            // Covers year-first patterns such as "yyyy-MM-dd".
            return "yyyy" + dateSeparator + "MM" + dateSeparator + "dd";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
