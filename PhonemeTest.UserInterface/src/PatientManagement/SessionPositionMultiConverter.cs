using System;
using System.Globalization;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Controls;
using Norlebex.PhonemeTest.UserInterface.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>
    /// Returns a multi-value converter
    /// </summary>
    public class SessionPositionMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        ///   Converts a value.
        /// </summary>
        /// <param name="values">The data that is bound to the multi-binding target collection.</param>
        /// <param name="targetType">The type of the object that this converter creates.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects five bound values in fixed order: session, position text, tree view,
            // translation format, and a fallback format.
            var sessionEnvelope = values[0] as ISessionEnvelope;
            var positionString = values[1];
            var tree = values[2] as PatientTreeListView;

            var translationString = values[3];
            var selectedSelectionStringOne = values[4];

            // Leaves the target unchanged while the session or tree value is still unset.
            if (sessionEnvelope == null || tree == null)
                return Binding.DoNothing;

            // When the session has no node in the tree, the fallback format gets just the position
            // text; otherwise the translation format gets the node position and the position text.
            var node = tree.GetSessionNode(sessionEnvelope);
            if (node == null)
            {
                return new StringFormatConverter().Convert(new[] { selectedSelectionStringOne, positionString }, targetType, parameter, culture);
            }
            return new StringFormatConverter().Convert(new [] { translationString, node.Position, positionString }, targetType, parameter, culture);

        }

        /// <summary>
        /// Converts back.
        /// </summary>
        /// <returns>The converted back value</returns>
        /// <exception cref="System.NotSupportedException">Not supported</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
