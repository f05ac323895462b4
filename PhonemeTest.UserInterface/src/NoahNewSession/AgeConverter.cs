/*
 * Turns a translation context and a date of birth into a localized message about how much time has
 * passed, or null. It picks the largest unit with a nonzero whole count: years of 365 days, then
 * months of 31 days, then weeks of 7 days. That count is put into the unit's text, and the result
 * goes into the main message. Conversion is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.NoahNewSession
{
    internal class AgeConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        private const string YearKey = "PhonemeTest.UserInterface.Controls.DateEditTextBox.Years";
        private const string MonthKey = "PhonemeTest.UserInterface.Controls.DateEditTextBox.Months";
        private const string WeekKey = "PhonemeTest.UserInterface.Controls.DateEditTextBox.Weeks";
        private const string MoreHalfWeekKey = "PhonemeTest.UserInterface.NewSessionWarning.OlderThanHalfWeek";
        private const string MainTranslationKey = "PhonemeTest.UserInterface.PatientManagement.NewSessionTooOld";
        
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing context or date gives null. Both values are checked against UnsetValue.
            if (values[0] == null || values[0] == System.Windows.DependencyProperty.UnsetValue || values[1] == null || values[1] == System.Windows.DependencyProperty.UnsetValue)
            {
                return null;
            }

            // The casts assume values[0] is an ITranslationContext and values[1] is a DateTime.
            var translationContext = (ITranslationContext)values[0];
            var patientDateOfBirth = (DateTime)values[1];
            var now = DateTime.Now;

            // Days is whole days, truncated, taken from the local current time.
            TimeSpan passedTime = now - patientDateOfBirth;

            //Check there is at least one year
            var years = passedTime.Days / 365;
            if (years > 0)
            {
                // For example, 400 days gives 400 / 365 = 1, so the year text is formatted with 1.
                return ExecuteTranslation(translationContext, YearKey, years);
            }

            //Check there is at least on month
            var months = passedTime.Days / 31;
            if (months > 0)
            {
                // For example, 45 days gives 0 years and 45 / 31 = 1 month.
                return ExecuteTranslation(translationContext, MonthKey, months);
            }

            //Check there is at least one week
            var weeks = passedTime.Days / 7;
            if (weeks > 0)
            {
                // For example, 20 days gives 0 months and 20 / 7 = 2 weeks.
                return ExecuteTranslation(translationContext, WeekKey, weeks);
            }

            //In this case the time is less than a week but more than half a week
            if (passedTime.Days > 3)
            {
                // Reached for 4 to 6 days; this text takes no count.
                return ExecuteTranslation(translationContext, MoreHalfWeekKey);
            }
            
            // Three days or fewer give null, and so do dates of birth in the future, whose day
            // count is negative.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// When value is given, the unit text's {0} gets the count; that text then fills {0} of the
        /// main message, both with invariant culture.
        /// </summary>
        private static string ExecuteTranslation(ITranslationContext translationContext, string translationKey, object value = null)
        {
            var translationString = translationContext.Translate(translationKey);
            
            if (value != null)
            {
                translationString = string.Format(CultureInfo.InvariantCulture, translationString, value);
            }
            
            var mainTranslation = translationContext.Translate(MainTranslationKey);
            return string.Format(CultureInfo.InvariantCulture, mainTranslation, translationString);
        }
    }
}
