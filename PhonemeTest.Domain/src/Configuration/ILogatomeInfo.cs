using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Common;

namespace Norlebex.PhonemeTest.Domain.Configuration
{
    /// <summary>
    /// Configured logatome with its level range. It can be written to and read from XML, and both
    /// properties can be set.
    /// </summary>
    public interface ILogatomeInfo : IXmlSerializable
    {
        LogatomeType LogatomeType { get; set; }

        #region Properties


        /// <summary>
        /// Gets or sets the level information.
        /// </summary>
        /// <value>The level information.</value>
        IScalarContinuousValueInfo<int> LevelInfo { get; set; }

        #endregion
    }
}
