/*
 * Adapts the ModelFramework's compression interface to the Core compression helper by translating
 * between the two CompressionType enums in both directions. Compression converts the framework's
 * type before delegating. Decompression delegates first and then converts the type the helper
 * returns, so the framework only ever sees its own enum values.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Norlebex.Core.Compression;
using Norlebex.ModelFramework.Infrastructure;
using CompressionType = Norlebex.ModelFramework.Infrastructure.CompressionType;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Provides compression functionality to the ModelFramework by forwarding to Norlebex.Core.Compression.CompressionHelper.
    /// </summary>
    public class CompressionProvider : ICompressionProvider
    {
        /// <inheritdoc/>
        [DebuggerStepThrough]
        public void Compress(CompressionType compressionType, Stream uncompressedStream, Stream compressedStream)
        {
            // An unmapped type throws inside Convert before CompressionHelper is called, so no
            // data is read from uncompressedStream.
            CompressionHelper.Compress(Convert(compressionType), uncompressedStream, compressedStream);
        }

        /// <inheritdoc/>
        public CompressionType Decompress(Stream compressedStream, Stream uncompressedStream)
        {
            var compressionType = CompressionHelper.Decompress(compressedStream, uncompressedStream);

            // Convert runs only after the helper call has returned, so an unmapped Core type
            // throws when decompressed output may already be in uncompressedStream.
            return Convert(compressionType);
        }
        
        /// <summary>
        /// Only None (Uncompressed) and GZip (DeflateStream) map; adding a value to either enum requires
        /// extending both Convert overloads.
        /// </summary>
        private Norlebex.Core.Compression.CompressionType Convert(CompressionType compressionType)
        {
            switch (compressionType)
            {
                case CompressionType.None: return Norlebex.Core.Compression.CompressionType.Uncompressed;
                case CompressionType.GZip: return Norlebex.Core.Compression.CompressionType.DeflateStream;
                // For example, CompressionType.GZip becomes DeflateStream; any other framework
                // value reaches this default and throws InvalidOperationException.
                default: throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Compression type {0} unknown", compressionType));
            }
        }

        private CompressionType Convert(Norlebex.Core.Compression.CompressionType compressionType)
        {
            switch (compressionType)
            {
                case Norlebex.Core.Compression.CompressionType.Uncompressed: return CompressionType.None;
                case Norlebex.Core.Compression.CompressionType.DeflateStream: return CompressionType.GZip;
                // Mirrors the mapping above, so a round trip returns the original value:
                // DeflateStream becomes GZip and Uncompressed becomes None.
                default: throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Compression type {0} unknown", compressionType));
            }
        }
    }
}
