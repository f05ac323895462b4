using System;
using System.IO;
using System.IO.Compression;

namespace Norlebex.Core.Compression
{
	/// <summary>Compresses a stream into another; the compressed stream starts with its <see cref="CompressionType"/>.</summary>
	public static class CompressionHelper
	{
		public static void Compress(CompressionType compressionType, Stream uncompressedStream, Stream compressedStream)
		{
			Guard.ArgumentNotNull(uncompressedStream, "uncompressedStream");
			Guard.ArgumentNotNull(compressedStream, "compressedStream");

			// The type byte is written before the type is checked, so an unknown type leaves that
			// byte in the output before the exception.
			compressedStream.WriteByte((byte)compressionType);
			switch (compressionType)
			{
				case CompressionType.Uncompressed:
					uncompressedStream.CopyTo(compressedStream);
					break;
				case CompressionType.DeflateStream:
					// leaveOpen true keeps the caller's stream open; disposing the DeflateStream
					// at the end of the using flushes the last compressed block.
					using (var deflateStream = new DeflateStream(compressedStream, CompressionMode.Compress, true))
					{
						uncompressedStream.CopyTo(deflateStream);
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("compressionType", compressionType, "Unknown compression type");
			}
		}

		/// <returns>The compression type the stream was written with.</returns>
		public static CompressionType Decompress(Stream compressedStream, Stream uncompressedStream)
		{
			Guard.ArgumentNotNull(compressedStream, "compressedStream");
			Guard.ArgumentNotNull(uncompressedStream, "uncompressedStream");

			// Only this first byte is consumed here; the rest is copied or inflated from the
			// stream's current position.
			var compressionType = (CompressionType)compressedStream.ReadByte();
			switch (compressionType)
			{
				case CompressionType.Uncompressed:
					compressedStream.CopyTo(uncompressedStream);
					break;
				case CompressionType.DeflateStream:
					using (var deflateStream = new DeflateStream(compressedStream, CompressionMode.Decompress, true))
					{
						deflateStream.CopyTo(uncompressedStream);
					}
					break;
				default:
					throw new InvalidDataException(Format.Invariant("Unknown compression type {0}", (int)compressionType));
			}
			return compressionType;
		}
	}
}
