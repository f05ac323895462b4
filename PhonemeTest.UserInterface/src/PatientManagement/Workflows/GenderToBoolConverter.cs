using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows
{
    /// <summary>
    /// A converter that converts Gender to bool for use within RadioButtons
    /// </summary>
    internal class GenderToBoolConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        /// <summary>
        /// One instance per radio button, each bound to the gender it stands for.
        /// </summary>
        public GenderToBoolConverter(Gender originGender)
        {
            OriginGender = originGender;
        }

        /// <summary>
        ///   Gets teh origin gender
        /// </summary>
        public Gender OriginGender { get; private set; }

        /// <summary>
        /// Converts a Gender value to boolean
        /// </summary>
        /// <returns>The converted value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws when value is null or not a Gender.
            return (Gender)value == OriginGender;
        }

        /// <summary>
        /// Converts a bool value to Gender when the bool value is true
        /// </summary>
        /// <returns>The converted value</returns>
        /// <exception cref="InvalidOperationException">Only convertion to Gender supported</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Gender))
            {
                throw new InvalidOperationException("Only convertion to Gender supported");
            }
            // true gives this button's gender and false gives the other of Male/Female. A non-bool
            // value gives Gender.Undefined.
            return value is bool
                ? ((bool)value == true ? OriginGender : (OriginGender == Gender.Male ? Gender.Female : Gender.Male))
                : Gender.Undefined;
        }
    }
}
