using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Aligns the tile grid: centred on the result screen, where tiles have a fixed width, and
    /// stretched otherwise.
    /// </summary>
    public class TileGridAlignmentConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        #region implementation of IValueConverter

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="currentStage">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object currentStage, Type targetType, object parameter, CultureInfo culture)
        {
            // The pairing with ActiveTileWidthConverter matters: fixed-width tiles would hug the
            // left edge without centring.
            return (SessionEngineStage)currentStage == SessionEngineStage.ResultOverview ? HorizontalAlignment.Center : HorizontalAlignment.Stretch;
        }
         
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
