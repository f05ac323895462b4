using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Norlebex.Core.Presentation.Windows
{
	/// <summary>
	/// Helper class for handling <see cref="Window"/>s in a modal fashion.
	/// </summary>
	public static class ModalWindowHelper
	{
		/// <summary>
		/// The number used to indicate no modal "opacity reasons" on a window.
		/// </summary>
		public const int NoModalWindowsCount = 0;

		/// <summary>
		/// <see cref="DependencyPropertyKey"/> associated with read only DependencyProperty ModalWindowsCount.
		/// </summary>
		public static readonly DependencyPropertyKey ModalWindowsCountPropertyKey =
			DependencyProperty.RegisterAttachedReadOnly(
				"ModalWindowsCount",
				typeof(int),
				typeof(ModalWindowHelper),
				new FrameworkPropertyMetadata(NoModalWindowsCount));

		/// <summary>
		/// <see cref="DependencyProperty"/> to get the number here the window has a reason to be non-modal (or modal).
		/// </summary>
		public static readonly DependencyProperty ModalWindowsCountProperty = ModalWindowsCountPropertyKey.DependencyProperty;

		/// <summary>
		/// Get the <see cref="Window"/>'s number it has a "reason" to be modal.
		/// </summary>
		/// <param name="dp">The <see cref="Window"/>.</param>
		/// <returns>The ModalWindowsCount property value.</returns>
		public static int GetModalWindowsCount(DependencyObject dp)
		{
			return (int) dp.GetValue(ModalWindowsCountProperty);
		}

		private static void SetModalWindowsCount(DependencyObject dp, int value)
		{
			dp.SetValue(ModalWindowsCountPropertyKey, value);
		}

		/// <summary>
		/// Call this method to ensure the <paramref name="window"/> cannot be disabled due to <see cref="Window"/> being modal.
		/// </summary>
		/// <remarks>Remember to Dispose it!</remarks>
		/// <param name="window">The modal <see cref="Window"/>.</param>
		/// <returns>A disposable object - when disposed, you the no modality behavior is undone.</returns>
		public static IDisposable EnsureWindowModalDisabled(Window window)
		{
			Guard.ArgumentNotNull(window, "window");

			// Each call adds one reason, and each returned disposable removes one, so nested calls
			// stack.
			int windowCount = GetModalWindowsCount(window);
			windowCount++;
			SetModalWindowsCount(window, windowCount);

			// Disposing runs the decrement; if it is never disposed, the count stays raised.
			return new DelegateDisposable(() => DecrementModalWindowsCount(window));
		}

		private static void DecrementModalWindowsCount([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Internal")]
																									 Window window)
		{
			Guard.ArgumentNotNull(window, "window");

			int windowCount = GetModalWindowsCount(window);
			windowCount--;
			// The count never drops below zero, even if a disposable runs more than once.
			windowCount = Math.Max(NoModalWindowsCount, windowCount);
			SetModalWindowsCount(window, windowCount);
		}
	}
}
