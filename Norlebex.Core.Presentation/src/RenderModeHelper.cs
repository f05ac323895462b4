using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Norlebex.Core.Presentation {
	/// <summary>
	/// Implements extension methods for changing the render mode of all visual objects.
	/// </summary>
	public static class RenderModeHelper {
		/// <summary>
		/// Applies the <paramref name="renderMode" /> to the specified visual.
		/// </summary>
		/// <param name="visual">The visual.</param>
		/// <param name="renderMode">The render mode.</param>
		public static void ApplyRenderModeToVisual(this Visual visual, RenderMode renderMode) {
			// Returns without effect when the visual is not connected to an HwndSource, for
			// example before it is shown.
			HwndSource hwndSource = PresentationSource.FromVisual(visual) as HwndSource;
			if (hwndSource != null) {
				HwndTarget hwndTarget = hwndSource.CompositionTarget;
				if (hwndTarget != null) {
					hwndTarget.RenderMode = renderMode;
				}
			}
		}
	}
}
