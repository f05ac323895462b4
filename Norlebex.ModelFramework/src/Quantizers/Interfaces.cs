using System.Collections.Generic;
using System.IO;
using ModelInfo = Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Quantizers
{
    /// <summary>
    /// Quantizer for whole arrays, which also converts a list of values to and from a byte buffer.
    /// </summary>
    public interface IArrayQuantizer<TItem> : IQuantizer<TItem>
        where TItem : struct
    {
        /// <summary>
        /// Returns the array with each item quantized.
        /// </summary>
        TItem[] Quantize(TItem[] values);
        byte[] ToBuffer(IList<TItem> values);
        /// <summary>
        /// Inverse of ToBuffer; both sides must use the same quantizer for the values to come back.
        /// </summary>
        List<TItem> FromBuffer(byte[] buffer);
    }

    /// <summary>
    /// Snaps a physical value to the nearest representable step between MinValue and MaxValue.
    /// </summary>
    public interface IQuantizer<TItem>
        where TItem : struct
    {
        /// <summary>
        /// Lowest supported physical value.
        /// </summary>
        TItem MinValue { get; }
        
        /// <summary>
        /// Highest supported physical value.
        /// </summary>
        TItem MaxValue { get; }

        /// <summary>
        /// Type of the quantizer (Enum)
        /// </summary>
        ModelInfo.QuantizerType Type { get; }
        /// <summary>
        /// Returns the value that would be read back after a round trip through the quantized form.
        /// </summary>
        TItem Quantize(TItem value);
    }

    /// <summary>
    /// Quantizer for single values that writes each value as exactly SerializationSize bytes.
    /// </summary>
    public interface IValueQuantizer<TItem> : IQuantizer<TItem>
        where TItem : struct
    {
        /// <summary>
        /// Writes SerializationSize bytes for the value at the current stream position.
        /// </summary>
        void ToStream(Stream stream, TItem value);
        /// <summary>
        /// Reads SerializationSize bytes, so the stream must be positioned at the start of a value.
        /// </summary>
        TItem FromStream(Stream stream);

        /// <summary>
        /// Gets the size of the quantized value (in bytes).
        /// </summary>
        int SerializationSize { get; }
    }
}
