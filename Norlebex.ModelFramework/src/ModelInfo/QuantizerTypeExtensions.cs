using System;
using System.Globalization;

using Norlebex.ModelFramework.Quantizers;

namespace Norlebex.ModelFramework.ModelInfo
{
  /// <summary>
  /// Extensions of the <see cref="QuantizerType"/>.
  /// </summary>
  public static class QuantizerTypeExtensions
  {
    /// <summary>
    /// Returns the <see cref="Type"/> the quantized value is stored as.
    /// </summary>
    /// <param name="quantizerType">The quantizer type to act on.</param>
    /// <returns>The type representation of the quantized type. </returns>
    /// <exception cref="NotSupportedException">No quantized type listed for the given quantizer type.</exception>
    public static Type QuantizedType(this QuantizerType quantizerType)
    {
      switch (quantizerType)
      {
        case QuantizerType.None:
          // None has no stored type; GetQuantizer returns null for it before comparing types.
          return null;
        case QuantizerType.GainModelQuantizer:
          return typeof(double);
        case QuantizerType.ZeroOneByteQuantizer:
          return typeof(double);
        case QuantizerType.MinusOneOneByteQuantizer:
          return typeof(double);
        case QuantizerType.AudiogramFrequencyQuantizer:
          return typeof(int);
        case QuantizerType.AudiogramLevelQuantizer:
          return typeof(int);
        case QuantizerType.Fr33FrequencyQuantizer:
          return typeof(int);
        default:
          throw new NotSupportedException(
            string.Format(CultureInfo.InvariantCulture, "No quantized type listed for quantizer type {0}.",
                          quantizerType));
      }
    }

    /// <summary>
    /// Return the <see cref="IQuantizer{TItem}"/> for a given value type, encoded by a given<see cref="QuantizerType"/>.
    /// </summary>
    /// <typeparam name="TItem">The type of the quantized value.</typeparam>
    /// <param name="quantizerType">The quantizer type to act on.</param>
    /// <returns>The quantizer <see cref="QuantizerType"/> representation.</returns>
    /// <exception cref="ArgumentException">Given quantized type does not match the given quantizer.</exception>
    /// <exception cref="NotSupportedException">No quantizer defines for given type.</exception>
    public static IQuantizer<TItem> GetQuantizer<TItem>(this QuantizerType quantizerType) where TItem : struct
    {
      if (quantizerType == QuantizerType.None)
      {
        return null;
      }

      var quantizedType = typeof(TItem);
      // This check is the only guard on TItem, so TryGetQuantizer relies on it to make its casts
      // valid.
      if (quantizedType != quantizerType.QuantizedType())
      {
        throw new ArgumentException(
          string.Format(
            CultureInfo.InvariantCulture,
            "The quantizer type {0} does not use {1} as underlying type.",
            quantizerType, quantizedType));
      }

      IQuantizer<TItem> quantizer;
      // Called directly with a mismatched TItem, TryGetQuantizer still returns true but gives a
      // null quantizer from the failed cast.
      if (quantizerType.TryGetQuantizer(out quantizer))
      {
        return quantizer;
      }

      throw new NotSupportedException(string.Format(
        CultureInfo.InvariantCulture,
        "No quantizer defines for type {0}.",
        quantizerType));
    }

    /// <summary>
    /// Return the <see cref="IQuantizer{TItem}"/> for a given value type, encoded by a given<see cref="QuantizerType"/>.
    /// </summary>
    /// <typeparam name="TItem">The type of the quantized value.</typeparam>
    /// <param name="quantizerType">The quantizer type to act on.</param>
    /// <param name="quantizer">The requested quantizer.</param>
    /// <returns>Whether the quantizer could be retrieved.</returns>
    public static bool TryGetQuantizer<TItem>(this QuantizerType quantizerType, out IQuantizer<TItem> quantizer) where TItem : struct
    {
      // Note: Assigning the result of of "value as TItem" solely based on values represented by
      //       quantizer type and not on the value type is something that would normally
      //       be considered a major in-your-face bug. However, the latter "bug" is already
      //       checked in the public quantizer type method, so that it would never appear.
      switch (quantizerType)
      {
        case QuantizerType.None:
          quantizer = null;         
          return true;

        case QuantizerType.GainModelQuantizer:
          quantizer = _gainModelQuantizer as IQuantizer<TItem>;
          return true;

        case QuantizerType.ZeroOneByteQuantizer:
          quantizer = _zeroOneByteQuantizer as IQuantizer<TItem>;
          return true;

        case QuantizerType.MinusOneOneByteQuantizer:
          quantizer = _minusOneOneByteQuantizer as IQuantizer<TItem>;

          return true;

        case QuantizerType.AudiogramFrequencyQuantizer:
          quantizer = _audiogramFrequencyQuantizer as IQuantizer<TItem>;
          return true;

        case QuantizerType.AudiogramLevelQuantizer:
          quantizer = _audiogramLevelQuantizer as IQuantizer<TItem>;
          return true;

        case QuantizerType.Fr33FrequencyQuantizer:
          quantizer = _fr33FrequencyQuantizer as IQuantizer<TItem>;
          return true;

        default:
          quantizer = null;
          return false;
      }
    }

    /// <summary>
    /// Each quantizer is a single shared instance, so they are used by every caller at the same
    /// time.
    /// </summary>
    private static readonly GainModelQuantizer _gainModelQuantizer = new GainModelQuantizer();
    private static readonly AudiogramFrequencyQuantizer _audiogramFrequencyQuantizer = new AudiogramFrequencyQuantizer();
    private static readonly AudiogramLevelQuantizer _audiogramLevelQuantizer = new AudiogramLevelQuantizer();
    private static readonly ZeroOneByteQuantizer _zeroOneByteQuantizer = new ZeroOneByteQuantizer();
    private static readonly MinusOneOneByteQuantizer _minusOneOneByteQuantizer = new MinusOneOneByteQuantizer();
    private static readonly Fr33FrequencyQuantizer _fr33FrequencyQuantizer = new Fr33FrequencyQuantizer();
  }
}
