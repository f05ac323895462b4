using System;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Provides functions to parse version bytes and to check versions. 
    /// </summary>
    /// <remarks>
    /// The version information for the different serialization layers is packed hexadecimally - the low order nibble contains the minor version, while the high order nibble contains the major version.
    /// Serialization versions with major versions greater than latest-known-version are incompatible. Serialization versions with the same major version as latest-known-version are 
    /// compatible.
    /// </remarks>
    public static class InterpretVersion
    {
        /// <summary>
        /// Gets the major and minor version from a version byte
        /// </summary>
        /// <param name="version">The version byte. Highest order nibble contains the major version and the lowest order nibble contains the minor version</param>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static void SplitVersionByte(Byte version, out Byte majorVersion, out Byte minorVersion)
        {
            // Example: 0x1A splits into major 1 and minor 10.
            majorVersion = (Byte)(version >> 4);
            minorVersion = (Byte)(version & 0xF);
        }

        /// <summary>
        /// Create a version byte from a major and minor version. 
        /// </summary>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        /// <returns>The version byte. Highest order nibble contains the major version and the lowest order nibble contains the minor version</returns>
        public static Byte JoinVersionByte(Byte majorVersion, Byte minorVersion)
        {
            // Inputs above 15 are not masked: a minor of 16 or more spills into the major nibble,
            // and the shift drops the upper bits of a major above 15.
            return (Byte)((Byte)(majorVersion << 4) | minorVersion);
        }

        /// <summary>
        /// Gets the major and minor version from a version ushort
        /// </summary>
        /// <param name="version">the version ushort</param>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static void SplitVersionUshort(UInt16 version, out Byte majorVersion, out Byte minorVersion)
        {
            // Example: 0x0203 splits into major 2 and minor 3.
            majorVersion = (Byte)(version >> 8);
            minorVersion = (Byte)(version & 0xFF);
        }

        /// <summary>
        /// Create a version ushort from a major and minor version. 
        /// </summary>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static UInt16 JoinVersionUshort(Byte majorVersion, Byte minorVersion)
        {
            // Example: major 2 and minor 3 give 0x0203 = 515.
            return (UInt16)(majorVersion << 8 | minorVersion);
        }

        /// <summary>
        /// Gets the major and minor version from a version int
        /// </summary>
        /// <param name="version">the version int</param>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static void SplitVersionInt(Int32 version, out Byte majorVersion, out Byte minorVersion)
        {
            // Bits above the low 16 are discarded, so 0x10203 reads as major 2 and minor 3.
            majorVersion = (Byte)((version & 0xFFFF) >> 8);
            minorVersion = (Byte)(version & 0xFF);
        }

        /// <summary>
        /// Create a version int from a major and minor version. 
        /// </summary>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static Int32 JoinVersionInt(Byte majorVersion, Byte minorVersion)
        {
            return majorVersion << 8 | minorVersion;
        }
 
        /// <summary>
        /// Gets the major and minor version from a version string
        /// </summary>
        /// <param name="version">the version string</param>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static void SplitVersionString(String version, out Byte majorVersion, out Byte minorVersion)
        {
            Guard.ArgumentNotNull(version, nameof(version));
            // Empty parts are removed, so "1." parses as "1" and ".5" parses as "5", each taken as
            // a major with minor 0.
            var verParts = version.Trim().Split(new Char[] {'.'}, StringSplitOptions.RemoveEmptyEntries);
            if (verParts.Length == 1)
            {
                // Byte.Parse throws FormatException for non-numeric text and OverflowException
                // above 255.
                majorVersion = Byte.Parse(verParts[0].Trim(), System.Globalization.NumberFormatInfo.InvariantInfo);
                minorVersion = 0;
            }
            else if (verParts.Length == 2)
            {
                majorVersion = Byte.Parse(verParts[0].Trim(), System.Globalization.NumberFormatInfo.InvariantInfo);
                minorVersion = Byte.Parse(verParts[1].Trim(), System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            else
            {
                // Three or more parts, such as "1.2.3", or an all-whitespace string, end up here.
                throw new ArgumentException(Format.Invariant("Invalid version string: '{0}'", version));
            }
        }

        /// <summary>
        /// Create a version string from a major and a minor version. Format: '$Major.$Minor'
        /// </summary>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        public static String JoinVersionString(Byte majorVersion, Byte minorVersion)
        {
            // Example: major 1 and minor 2 give "1.2", which SplitVersionString parses back.
            return Format.Invariant("{0}.{1}", majorVersion, minorVersion);
        }

        /// <summary>
        /// Assert whether a serialized byte version is supported in relation to the latest known version.
        /// </summary>
        /// <param name="latestKnownVersion">the latest known version</param>
        /// <param name="deserializedVersion">the deserialized version</param>
        /// <exception cref="ArgumentException">If the deserialized version is not supported</exception>
        public static void AssertVersionSupportedByte(Byte latestKnownVersion, Byte deserializedVersion, string topic)
        {
            Byte latestKnownVersionMajor;
            Byte latestKnownVersionMinor;
            // Both versions use the same encoding; only the majors are compared afterwards.
            SplitVersionByte(latestKnownVersion, out latestKnownVersionMajor, out latestKnownVersionMinor);
            Byte deserializedVersionMajor;
            Byte deserializedVersionMinor;
            SplitVersionByte(deserializedVersion, out deserializedVersionMajor, out deserializedVersionMinor);
            AssertMajorVersion(latestKnownVersionMajor, latestKnownVersionMinor, deserializedVersionMajor, deserializedVersionMinor, topic);
        }

        /// <summary>
        /// Assert that a serialized ushort version is supported in relation to the latest known version.
        /// </summary>
        /// <param name="latestKnownVersion">the latest known version</param>
        /// <param name="deserializedVersion">the deserialized version</param>
        /// <exception cref="ArgumentException">If the deserialized version is not supported</exception>
        public static void AssertVersionSupportedUshort(UInt16 latestKnownVersion, UInt16 deserializedVersion, string topic)
        {
            Byte latestKnownVersionMajor;
            Byte latestKnownVersionMinor;
            SplitVersionUshort(latestKnownVersion, out latestKnownVersionMajor, out latestKnownVersionMinor);
            Byte deserializedVersionMajor;
            Byte deserializedVersionMinor;
            SplitVersionUshort(deserializedVersion, out deserializedVersionMajor, out deserializedVersionMinor);
            AssertMajorVersion(latestKnownVersionMajor, latestKnownVersionMinor, deserializedVersionMajor, deserializedVersionMinor, topic);
        }

        /// <summary>
        /// Assert that a serialized int version is supported in relation to the latest known version.
        /// </summary>
        /// <param name="latestKnownVersion">the latest known version</param>
        /// <param name="deserializedVersion">the deserialized version</param>
        /// <exception cref="ArgumentException">If the deserialized version is not supported</exception>
        public static void AssertVersionSupportedInt(Int32 latestKnownVersion, Int32 deserializedVersion, string topic)
        {
            Byte latestKnownVersionMajor;
            Byte latestKnownVersionMinor;
            SplitVersionInt(latestKnownVersion, out latestKnownVersionMajor, out latestKnownVersionMinor);
            Byte deserializedVersionMajor;
            Byte deserializedVersionMinor;
            SplitVersionInt(deserializedVersion, out deserializedVersionMajor, out deserializedVersionMinor);
            AssertMajorVersion(latestKnownVersionMajor, latestKnownVersionMinor, deserializedVersionMajor, deserializedVersionMinor, topic);
        }

        /// <summary>
        /// Assert a serialized version string is supported in relation to the latest known version
        /// </summary>
        /// <param name="latestKnownVersion">the latest known version</param>
        /// <exception cref="ArgumentException">If the deserialized version is not supported</exception>
        public static void AssertVersionSupportedString(String latestKnownVersion, String deserializedVersion, string topic)
        {
            Byte latestKnownVersionMajor;
            Byte latestKnownVersionMinor;
            SplitVersionString(latestKnownVersion, out latestKnownVersionMajor, out latestKnownVersionMinor);
            Byte deserializedVersionMajor;
            Byte deserializedVersionMinor;
            SplitVersionString(deserializedVersion, out deserializedVersionMajor, out deserializedVersionMinor);
            AssertMajorVersion(latestKnownVersionMajor, latestKnownVersionMinor, deserializedVersionMajor, deserializedVersionMinor, topic);
        }

        private static void AssertMajorVersion(Byte latestKnownVersionMajor, Byte latestKnownVersionMinor, Byte deserializedVersionMajor, Byte deserializedVersionMinor, string topic)
        {
            // Only a newer major fails. Equal or older majors pass, whatever the minor, so an
            // older file is never rejected here.
            if (deserializedVersionMajor > latestKnownVersionMajor)
            {
                throw new ArgumentException(Format.InvariantMaskNulls("The {0} schema version '{1}.{2}' is not supported. Latest supported version: '{3}.{4}'.",
                                                                      topic,
                                                                      deserializedVersionMajor,
                                                                      deserializedVersionMinor,
                                                                      latestKnownVersionMajor,
                                                                      latestKnownVersionMinor));
            }
        }
    }
}
