using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.ValueRanges;
using System;

namespace Norlebex.PhonemeTest.Domain.Common
{
    /// <summary>
    /// A value info with a continuous range and an optional default. TValue must be a comparable
    /// value type, so that range checks can order values.
    /// </summary>
    public interface IScalarContinuousValueInfo<TValue> : IScalarValueInfo
        where TValue : struct, IComparable<TValue>
    {
        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <value>The range.</value>
        IScalarContinuousValueRange<TValue> Range { get; }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <value>The default.</value>
        TValue? Default { get; }
    }
}
