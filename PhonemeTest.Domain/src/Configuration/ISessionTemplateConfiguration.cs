using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

namespace Norlebex.PhonemeTest.Domain.Configuration
{
    /// <summary>
    /// One named template combining detection, distinction and two recognition configurations, a
    /// full one and a short one.
    /// </summary>
    public interface ISessionTemplateConfiguration : IXmlSerializable, ICloneable, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets the detection configuration.
        /// </summary>
        IDetectionConfiguration Detection { get; }

        /// <summary>
        /// Gets the distinction configuration.
        /// </summary>
        IDistinctionConfiguration Distinction { get; }

        /// <summary>
        /// Gets the recognition configuration.
        /// </summary>
        IRecognitionConfiguration Recognition { get; }

        /// <summary>
        /// Gets the short recognition configuration.
        /// </summary>
        IRecognitionConfiguration RecognitionShort { get; }

        #endregion
    }
}
