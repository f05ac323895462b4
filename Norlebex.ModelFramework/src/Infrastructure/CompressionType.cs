namespace Norlebex.ModelFramework.Infrastructure
{
    /// <summary>
    /// Enumerates the supported compression types.
    /// </summary>
    public enum CompressionType
    {
        /// <summary>
        /// No compression.
        /// </summary>
        None = 2,

        /// <summary>
        /// A GZipped stream.
        /// </summary>
        GZip = 3
    };
}
