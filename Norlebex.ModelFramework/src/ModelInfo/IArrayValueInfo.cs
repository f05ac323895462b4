using Norlebex.ModelFramework.ValueRanges;

namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Inheriting interface that covers the special case for array values, cf. <see cref="IValueInfo"/>.
    /// </summary>
    public interface IArrayValueInfo : IValueInfo
    {
        /// <summary>
        /// See <see cref="IValueRange"/>.
        /// </summary>
        IArrayValueRange ValueArrayRange { get; }

        /// <summary>
        /// The default value for each item if arrays are expanded by new items.
        /// </summary>
        object DefaultItemValue { get; }

        /// <summary>
        /// See parameter <code>defaultValue</code> of method <see
        /// cref="ModelCommon.CreateArrayValueProperty{TValueRange}"/>, property <code>DefaultValue</code>.
        /// </summary>
        object DefaultArrayValues { get; }

        /// <summary>
        /// Flag read from the property info alongside the defaults; its meaning is defined by the
        /// implementing class.
        /// </summary>
        bool IsStrongDefault { get; }
    }
}
