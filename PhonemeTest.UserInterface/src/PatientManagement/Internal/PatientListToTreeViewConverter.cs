/*
 * Wraps a bound patient collection in a PatientModel so the tree list can show it as a patient and
 * session hierarchy. A new model is built each time the binding converts.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Internal
{
    public class PatientListToTreeViewConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        
        public object Convert(object values, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be an ICollectionView of patients, or the cast throws.
            var patients = (ICollectionView<IPatient>)values;
            return new PatientModel(patients);
        }

        /// <summary>
        /// There is no reverse conversion; this always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
