using System.IO;
using System.Windows.Media.Imaging;

namespace Norlebex.Core.Presentation.Media.Imaging {
	/// <summary>
	/// Implements extension methods for image processing with <see cref="BitmapImage"/> instances.
	/// </summary>
	public static partial class BitmapImageHelper {
		/// <summary>
		/// Converts a <see cref="Stream"/> data to a <see cref="BitmapImage"/>.
		/// </summary>
		/// <param name="stream">The stream to be processed.</param>
		/// <returns>The prepared <see cref="BitmapImage"/>.</returns>
		public static BitmapImage ToBitmapImage(this Stream stream) {
			// A null stream fails here, before any BitmapImage is created.
			Guard.ArgumentNotNull(stream, "stream");

			BitmapImage image = new BitmapImage();
			image.BeginInit();
			// OnLoad decodes the whole stream during EndInit, so the image no longer reads from
			// the stream afterwards and the caller may close or dispose it.
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.StreamSource = stream;
			image.EndInit();
			return image;
		}
	}
}
