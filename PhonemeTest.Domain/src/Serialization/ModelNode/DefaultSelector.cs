using System;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    ///     The 'DefaultSelector' is intended to be used as custom selector ('CustomSelectorBits = 0') if the application
    ///     is supposed to manage the latest version on its own, without requiring any special distinctions by the fitting
    ///     selector.
    /// </summary>
    /// <remarks>
    ///     This generic selector has the consequence that any change in the data model is regarded as incompatible and
    ///     triggers the server API to make another migration attempt from the last product of this generation.
    ///     Hence, use this mainly during development of the data model.
    /// </remarks>
    /// <remarks>
    ///     Currently, the format and type information of the selector are not contractually specified ('blob in a
    ///     blob'). If other ModelFramework user agents should start using the
    ///     DefaultSelector, then this should be reconsidered.
    /// </remarks>
    public class DefaultSelector : ICustomSelector, IModelHint
    {
        /// <summary>
        /// Read as a version byte this is major 1, minor 0 (0x10 = 16). Any stored selector with
        /// major 1 is accepted regardless of minor; major 2 or more is rejected.
        /// </summary>
        private const Byte _latestKnownSerializationVersion = 16;
        /// <summary>
        ///     Singleton instance of IDefaultSelector
        /// </summary>
        public static readonly ICustomSelector Instance = new DefaultSelector();

        /// <inheritdoc />
        public object Value => Encode();

        /// <inheritdoc />
        public PropertyType PropertyType => PropertyType.ByteArray;

        /// <summary>
        ///     Creates a new instance of ICustomSelector from a modelhint.
        /// </summary>
        public static ICustomSelector InterpretCustomSelector(IModelHint modelHint, IConflictList conflicts)
        {
            // A fresh instance is decoded so the shared Instance is never touched by incoming
            // data.
            var ret = new DefaultSelector();
            ret.Decode(modelHint, conflicts);
            return ret;
        }

        private byte[] Encode()
        {
            // The selector payload is a single byte holding the version; any bytes after the first
            // are ignored when decoding.
            return new Byte[] {_latestKnownSerializationVersion};
        }

        private void Decode(IModelHint modelHint, IConflictList conflicts)
        {
            // The type is checked before the cast below, so a mismatched hint gives an
            // ArgumentException rather than an InvalidCastException.
            if (modelHint.PropertyType != PropertyType.ByteArray)
            {
                throw new ArgumentException(Format.Invariant("Invalid property type for DefaultSelector. Expected: ByteArray, got: {0}", modelHint.PropertyType));
            }

            var bytes = (Byte[])modelHint.Value;

            // An empty or null payload has no version byte to check, so it is rejected before
            // bytes[0] is read.
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentException("Invalid DefaultSelector. The selector is empty.");
            }

            // Only the major nibble is compared, so older majors and any minor within major 1
            // pass.
            InterpretVersion.AssertVersionSupportedByte(_latestKnownSerializationVersion, bytes[0], "FittingSelector");
        }
    }
}
