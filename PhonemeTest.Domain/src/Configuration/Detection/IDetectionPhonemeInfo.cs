using Norlebex.PhonemeTest.Domain.Common;
using System;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    /// <summary>
    /// One detection sequence entry: a phoneme type, how many times it is presented, and its level
    /// range.
    /// </summary>
    public interface IDetectionPhonemeInfo : IXmlSerializable, ICloneable, System.ComponentModel.INotifyPropertyChanged
    {


        #region Properties
        PhonemeType PhonemeType { get; set; }

        /// <summary>
        /// Gets or sets Number of presentations.
        /// </summary>
        /// <value>The number of presentations.</value>
        int NumberOfPresentations { get; set; }

        /// <summary>
        /// Gets or sets the level information.
        /// </summary>
        /// <value>The level information.</value>
        IScalarContinuousValueInfo<int> LevelInfo { get; set; }




        #endregion


    }
}
