using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This converter attempts to format a <see cref="DateTime"/> object to a string, using 
    /// a CultureInfo instance. This class is used if you want to format date-fields and bind
    /// them to strings instead of directly to DateTime's. By default the current culture of the
    /// thread is used; otherwise the fallback culture or the binding culture.
    /// </summary>
    public sealed class DateTimeToStringConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        /// <summary>
        /// When true, the thread culture overrides both FallbackCulture and the culture passed in
        /// by the binding.
        /// </summary>
        private readonly bool _useCurrentCulture = true;

        public DateTimeToStringConverter(bool useCurrentCulture)
        {
            _useCurrentCulture = useCurrentCulture;
        }
        
        public DateTimeToStringConverter()
            : this(true)
        {
        }

        public CultureInfo FallbackCulture { get; set; }

        public string CustomFormat { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-DateTime values are passed through unchanged, so a bound string is shown as-is.
            if (!(value is DateTime))
            {
                return value;
            }

            if (_useCurrentCulture)
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }
            else if (FallbackCulture != null)
            {
                culture = FallbackCulture;
            }

            // Get the MinSupportedDateTime and MaxSupportedDateTime fields.
            var calendarMinSupportedDateTime = culture.DateTimeFormat.Calendar.MinSupportedDateTime;
            // Some calendars, for example certain non-Gregorian ones, do not cover the full
            // DateTime range, and formatting a date outside it would throw.
            var calendarMaxSupportedDateTime = culture.DateTimeFormat.Calendar.MaxSupportedDateTime;

            // Convert value to a date and check if it is within range.
            var date = (DateTime) value;
            if (date.CompareTo(calendarMinSupportedDateTime) < 0 || date.CompareTo(calendarMaxSupportedDateTime) > 0)
            {
                // Return UnsetValue to prevent empty value overwriting data from backend.
                return DependencyProperty.UnsetValue;
            }

            // Without CustomFormat, the culture's default pattern is used, which combines the
            // short date and the long time.
            return CustomFormat != null ? date.ToString(CustomFormat, culture.DateTimeFormat) : date.ToString(culture.DateTimeFormat);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack ignores FallbackCulture and uses the binding culture when
            // _useCurrentCulture is false.
            typeof (DateTime).CheckIsType(targetType);

            // Unparsable text throws FormatException, and a null value throws
            // NullReferenceException.
            if (_useCurrentCulture)
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }

            // Parse on user-culture instead of the binding culture.
            return DateTime.Parse(value.ToString(), culture.DateTimeFormat);
        }

        #endregion
    }
}
