/*
 * Turns a sequence of WPF Points into a new ObservableCollection of DataPoint, one per point in
 * the same order, each built from X and Y; any other value, including null, yields null.
 * Conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.ValueConverters
{
    public class PointsToDataPointsConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast accepts any IEnumerable<Point>, such as an array or a list.
            IEnumerable<Point> points = value as IEnumerable<Point>;
            if (points != null)
            {
                ObservableCollection<DataPoint> dataPoints = new ObservableCollection<DataPoint>();
                foreach (Point p in points)
                    dataPoints.Add(new DataPoint(p.X, p.Y));
                return dataPoints;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
