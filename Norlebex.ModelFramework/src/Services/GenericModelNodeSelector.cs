/*
 * Acts as a custom selector that either wraps another model hint and forwards its Value and
 * PropertyType, or, with no hint, presents itself as a byte-array hint whose value is a one-byte
 * blob holding serialization version 1. InterpretCustomSelector wraps whatever hint it is given,
 * and Default is a shared instance without a hint.
 */
using Norlebex.ModelFramework.Helpers;

namespace Norlebex.ModelFramework.Services
{
    using ModelFramework.ModelInfo;
    using Control;
    using Conflicts;


    public class GenericModelNodeSelector : ICustomSelector, IModelHint
    {
        private readonly IModelHint _opaqueHint;

        #region Construction

        public GenericModelNodeSelector()
        {
        }

        public GenericModelNodeSelector(IModelHint opaqueHint)
        {
            _opaqueHint = opaqueHint;
        }

        #endregion

        #region Interface

        /// <summary>
        /// Shared instance; since it holds no hint, each read of its Value builds a new blob.
        /// </summary>
        public static readonly GenericModelNodeSelector Default = new GenericModelNodeSelector();

        /// <summary>
        /// Reports only whether a hint is wrapped, not its content.
        /// </summary>
        public override string ToString()
        {
            if (_opaqueHint != null)
            {
                return "opaqueHint";
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        private const byte LatestKnownSerializationVersion = 1; // == 1.0

        public object Value
        {
            get
            {
                if (_opaqueHint != null)
                {
                    return _opaqueHint.Value;
                }
                else
                {
                    return EncodeEmpty();
                }
            }
        }

        public PropertyType PropertyType
        {
            get
            {
                if (_opaqueHint != null)
                {
                    return _opaqueHint.PropertyType;
                }
                else
                {
                    return PropertyType.ByteArray;
                }

            }
        }

        /// <summary>
        /// The conflict list is not used; any hint is wrapped as it is, and a null hint gives a
        /// selector that behaves like Default.
        /// </summary>
        static public ICustomSelector InterpretCustomSelector(IModelHint modelHint, IConflictList conflicts)
        {
            return new GenericModelNodeSelector(modelHint);
        }

        #region Implementation

        /// <summary>
        /// Returns a new array on each call, so a caller changing it does not affect later values.
        /// </summary>
        private static byte[] EncodeEmpty()
        {
            byte[] blob = new byte[1];
            blob[0] = LatestKnownSerializationVersion; // version = 1

            return blob;
        }

        #endregion
    }
}
