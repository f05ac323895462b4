/*
 * Converts an IViewsController into whether the navigation entry for the ViewType given at
 * construction counts as active, for use in bindings.
 */
using System;
using Norlebex.Core.Presentation.ValueConverters;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.PhonemeTest.ApplicationServices.Views;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
	public sealed class TestStateToIsActiveConverter : ValueConverterMarkupExtensionBase, IValueConverter
	{
		public TestStateToIsActiveConverter(object objectToCompareTo)
		{
			ObjectToCompareTo = objectToCompareTo;
		}

		public object ObjectToCompareTo { get; private set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value, or a comparison object that is not a ViewType, yields UnsetValue; a
			// non-null value of any other type throws on the cast below.
			if (value == null || ObjectToCompareTo == null || !(ObjectToCompareTo is ViewType))
			{
				return DependencyProperty.UnsetValue;
			}

		    var viewsController = (IViewsController) value;

            // There are three ways to be active. Session management is active while the controller
            // says so, and TestResults only when calibrated sound, session management and a
            // running session are all inactive. Any other view is active while a session runs; for
            // example, Detection with a running session gives true.
            if ((((ViewType)ObjectToCompareTo == ViewType.SessionManagament) && viewsController.IsSessionManagementActive)
                 || (((ViewType)ObjectToCompareTo != ViewType.TestResults) && ((ViewType)ObjectToCompareTo != ViewType.SessionManagament) && viewsController.IsRunningSessionActive)
                 || (((ViewType)ObjectToCompareTo == ViewType.TestResults) && !viewsController.IsCalibratedSoundActive && !viewsController.IsSessionManagementActive && !viewsController.IsRunningSessionActive))
            {
				return true;
			}

		    return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
