namespace Norlebex.ModelFramework.Services
{
  using System;

  using Norlebex.ModelFramework.Infrastructure;
  using Norlebex.ModelFramework.Services.Control;

  /// <summary>
  /// Serialization parameters to be used with binary serialization.
  /// </summary>
  public class BinarySerializationParams : SerializationParams
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BinarySerializationParams"/> class.
    /// </summary>
    /// <param name="selector">
    /// The Selector.
    /// </param>
    /// <param name="appEarliestCompatibleVersion">
    /// The App Earliest Compatible Version.
    /// </param>
    public BinarySerializationParams(ICustomSelector selector, Version appEarliestCompatibleVersion)
        : base(selector, appEarliestCompatibleVersion)
    {
      // Compression is set to None explicitly so a new instance never depends on the enum's zero
      // value.
      this.Compression = CompressionType.None;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BinarySerializationParams"/> class.
    /// </summary>
    /// <param name="selector">
    /// The Selector.
    /// </param>
    public BinarySerializationParams(ICustomSelector selector)
        : base(selector, null)
    {
      // This constructor sets the same default as the other one; keep the two in step when
      // defaults change.
      this.Compression = CompressionType.None;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to include a content hash.
    /// </summary>
    public bool IncludeContentHash { get; set; }

    /// <summary>
    /// Gets or sets the compression.
    /// </summary>
    public CompressionType Compression { get; set; }    
  }
}
