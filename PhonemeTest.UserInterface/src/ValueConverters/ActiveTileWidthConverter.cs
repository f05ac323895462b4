using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Chooses a column width for a stage tile: a fixed width on the result screen, a wider star
    /// share for the active stage, and one star for every other stage.
    /// </summary>
    public class ActiveTileWidthConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        private const double IsActiveWidthMultiplicator = 2.2;
        private const double ResultScreenTileWidth = 300;
        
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
            // A value that is not a SessionEngineStage throws an invalid cast here.
            if ((SessionEngineStage) currentStage == SessionEngineStage.ResultOverview)
            {
                // On the result screen all tiles get the same fixed pixel width, whichever stage
                // is passed as the parameter.
                return new GridLength(ResultScreenTileWidth);
            }
            // The parameter must be the boxed stage value itself, since Equals on a boxed enum
            // does not match a string such as one written in XAML.
            if (currentStage.Equals(parameter))
            {
                // The active tile takes 2.2 star units against 1 for each other tile, e.g. with
                // three tiles it gets 2.2/4.2 of the width.
                return new GridLength(IsActiveWidthMultiplicator, GridUnitType.Star);
            }
            return new GridLength(1, GridUnitType.Star);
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
