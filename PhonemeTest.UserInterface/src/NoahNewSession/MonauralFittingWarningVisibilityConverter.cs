/*
 * Makes the monaural fitting warning visible only when the bound side collection holds exactly one
 * hearing instrument, handing the bool-to-Visibility step to BoolToVisibilityConverter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.Domain.Fitting;

namespace Norlebex.PhonemeTest.UserInterface.NoahNewSession
{
    public class MonauralFittingWarningVisibilityConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast assumes the bound value is an ISideCollection<IHearingInstrument>; LINQ
            // Count enumerates it.
            var hasOneHearingAid = ((ISideCollection<IHearingInstrument>)value).Count() == 1;

            var boolToVisibilityConverter = new BoolToVisibilityConverter(false);
            return boolToVisibilityConverter.Convert(hasOneHearingAid, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: nothing is converted back.
            return null;
        }
    }
}
