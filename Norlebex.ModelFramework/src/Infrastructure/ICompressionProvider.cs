using System.IO;

namespace Norlebex.ModelFramework.Infrastructure
{
    /// <summary>
    /// Definition of the compression provider that is used during serialization.
    /// </summary>
    public interface ICompressionProvider
    {
        /// <summary>
        /// Compresses the given data streams.
        /// </summary>
        /// <param name="compressionVersion">Specifies the desired compression algorithm that should be used.</param>
        /// <param name="uncompressedStream">Stream containing the uncompressed data</param>
        /// <param name="compressedStream">Input stream that will be filled with the compressed data from the uncompressedStream.</param>
        void Compress(CompressionType compressionVersion, Stream uncompressedStream, Stream compressedStream);

        /// <summary>
        /// Decompresses the given data streams.
        /// </summary>
        /// <param name="compressedStream">Input stream that has to be decompressed.</param>
        /// <param name="uncompressedStream">Stream containing the uncompressed data that has to be compressed.</param>
        /// <returns>Returns the <see cref="CompressionType"/> that was used to compress the input data.</returns>
        CompressionType Decompress(Stream compressedStream, Stream uncompressedStream);
    }
}
