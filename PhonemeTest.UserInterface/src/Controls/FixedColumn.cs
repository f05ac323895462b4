/*
 * Marks GridView columns as fixed-width through an attached Width property and reads that mark
 * back. The LayoutColumn helpers look only at a locally set value whose runtime type equals the
 * property's type. A column with no local value, or with a binding stored there, therefore counts
 * as not fixed and has no width.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public abstract class LayoutColumn
    {
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // get value of fixed width from attached property
            object value = column.ReadLocalValue(dp);
            // An unset property reads as DependencyProperty.UnsetValue, which fails the exact type
            // check.
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return true;
            }

            return false;
        }

        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // get value of fixed width from attached property
            object value = column.ReadLocalValue(dp);
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return (double)value;
            }

            return null;
        }
    }

    public sealed class FixedColumn : LayoutColumn
    {
        // can't be instantiated
        private FixedColumn() { }

        public static readonly DependencyProperty WidthProperty = DependencyProperty.RegisterAttached("Width", typeof(double), typeof(FixedColumn));

        /// <summary>
        /// Returns 0 for a column that was never marked, whereas GetFixedWidth gives null.
        /// </summary>
        public static double GetWidth(DependencyObject obj) { return (double)obj.GetValue(WidthProperty); }

        public static void SetWidth(DependencyObject obj, double width) { obj.SetValue(WidthProperty, width); }

        /// <summary>
        /// Unlike GetFixedWidth, a null column gives false rather than an exception.
        /// </summary>
        public static bool IsFixedColumn(GridViewColumn column)
        {
            if (column == null)
            {
                return false;
            }

            return HasPropertyValue(column, WidthProperty);
        }

        public static double? GetFixedWidth(GridViewColumn column)
        {
            return GetColumnWidth(column, WidthProperty);
        }

        /// <summary>
        /// Returns the same column so it can be marked inline while columns are being built.
        /// </summary>
        public static GridViewColumn ApplyWidth(GridViewColumn gridViewColumn, double width)
        {
            SetWidth(gridViewColumn, width);
            return gridViewColumn;
        }
    }
}
