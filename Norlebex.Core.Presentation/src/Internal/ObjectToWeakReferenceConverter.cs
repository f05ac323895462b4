/*
 * Converts a bound object into a WeakReference to it, passing null, existing WeakReference
 * instances and value types through unchanged; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Internal
{
	internal sealed class ObjectToWeakReferenceConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			if (value is WeakReference)
			{
				return value;
			}

			// Value types arrive boxed and are returned as they are.
			if (value.GetType ().IsValueType)
			{
				return value;
			}

			return new WeakReference (value);
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}
		#endregion
	}
}
