using System;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Configuration class for XML serialization.
    /// </summary>
    public class XmlSerializationParams : SerializationParams
    {
        /// <summary>
        /// Creates an XML serialization parameter object based upon a custom selector.
        /// </summary>
        /// <param name="selector">An instance of type <see cref="ICustomSelector" />, indicating which properties are to be
        /// serialized and which not.</param>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="selector" /> is <code>null</code> (or an
        /// empty list) .</exception>
        public XmlSerializationParams(ICustomSelector selector)
            : base(selector, null)
        {
            // Both constructors turn IncludePropertyId on, so XML output carries property ids
            // unless the caller sets it off afterwards.
            IncludePropertyId = true;
        }

        /// <summary>
        /// Creates an XML serialization parameter object based upon a custom selector.
        /// </summary>
        /// <param name="selector">An instance of type <see cref="ICustomSelector" />, indicating which properties are to be
        /// serialized and which not.</param>
        /// <param name="appEarliestCompatibleVersion">The earliest app version to be compatible with. This may be important
        /// if serialization behaviour changed over the versions of some properties.</param>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="selector" /> or the
        /// <paramref name="appEarliestCompatibleVersion" /> is <code>null</code> (or an empty list).</exception>
        public XmlSerializationParams(ICustomSelector selector, Version appEarliestCompatibleVersion)
            : base(selector, appEarliestCompatibleVersion)
        {
            // Same default as the other constructor; the version is only passed on to the base
            // class.
            IncludePropertyId = true;
        }

        /// <summary>
        /// If set, binary data will be encoded in XML CDATA section to make it human readable.
        /// This is useful for debugging and supportability.
        /// </summary>
        public bool UseCdataForBinaryDataEncoding { get; set; }

        /// <summary>
        /// If set, property ids will be included in XML attribute __PropId
        /// </summary>
        public bool IncludePropertyId { get; set; }
    }
}
