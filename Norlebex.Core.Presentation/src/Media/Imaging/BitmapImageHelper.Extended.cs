using System.IO;
using System.Windows.Media.Imaging;

namespace Norlebex.Core.Presentation.Media.Imaging {
	/// <summary>
	/// Implements extension methods for image processing with <see cref="BitmapImage"/> instances.
	/// </summary>
	public static partial class BitmapImageHelper {
		/// <summary>
		/// Converts a byte array of data to a <see cref="BitmapImage"/>.
		/// </summary>
		/// <param name="data">The byte data to be processed.</param>
		/// <returns>The prepared <see cref="BitmapImage"/>.</returns>
		public static BitmapImage ToBitmapImage(this byte[] data) {
			Guard.ArgumentNotNull(data, "data");

			// The stream is never disposed; the image keeps it as its StreamSource.
			MemoryStream stream = new MemoryStream(data);
			return (stream.ToBitmapImage());
		}

		/// <summary>
		/// Converts a byte array of data to a <see cref="BitmapImage"/> with decoding to a specific <paramref name="decodePixelWidth"/> pixel width.
		/// </summary>
		/// <param name="data">The byte data to be processed.</param>
		/// <param name="decodePixelWidth">Width of the decode pixel.</param>
		/// <returns>The prepared <see cref="BitmapImage" />.</returns>
		public static BitmapImage ToBitmapImage(this byte[] data, int decodePixelWidth) {
			Guard.ArgumentNotNull(data, "data");

			MemoryStream stream = new MemoryStream(data);

			// No CacheOption is set here, so the default caching applies rather than OnLoad, and
			// the stream stays referenced by the image.
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			// Only the width is set, so the decoder scales the height to keep the aspect ratio.
			// Zero leaves the image at its natural width.
			image.DecodePixelWidth = decodePixelWidth;
			image.StreamSource = stream;
			image.EndInit();
			return image;
		}
	}
}
