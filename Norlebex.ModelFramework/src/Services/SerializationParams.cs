using Norlebex.ModelFramework.Services.Control;

// suppress warning on missing documentation because much of it is spelled out when it is internalized
#pragma warning disable 1591

namespace Norlebex.ModelFramework.Services
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Common serialization parameters.
  /// </summary>
  public abstract class SerializationParams
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SerializationParams"/> class.
    /// </summary>
    /// <param name="selector">
    /// The Selector.
    /// </param>
    /// <param name="appEarliestCompatibleVersion">
    /// The App Earliest Compatible Version.
    /// </param>
    protected SerializationParams(ICustomSelector selector, Version appEarliestCompatibleVersion)
    {
      // Neither argument is checked, so both can be null; the one-argument
      // BinarySerializationParams constructor passes a null version.
      this.Selector = selector;
      this.AppEarliestCompatibleVersion = appEarliestCompatibleVersion;
    }

    /// <summary>
    /// Gets the selector to be used for serialization.
    /// </summary>
    public ICustomSelector Selector { get; private set; }

    /// <summary>
    /// Gets the App earliest compatible version.
    /// </summary>
    public Version AppEarliestCompatibleVersion { get; private set; }

    /// <summary>
    /// Gets or sets the Password Hash.
    /// </summary>
    public byte[] PasswordHash { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to convert times to UTC.
    /// </summary>
    public bool ConvertTimesToUtc { get; set; }
  }
}
