using System.Collections.Generic;
using Norlebex.ModelFramework.Collections;

namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Flavor of <see cref="IArrayValueInfo"/> that covers enumorator arrays. It basically adds methods that
    /// further specialize the item types to be enumerator values.
    /// </summary>
    public interface IClrEnumArrayValueInfo : IArrayValueInfo
    {
        /// <summary>
        /// See description of <see cref="IClrEnumValueInfo.SymbolicDefault"/>.
        /// </summary>
        IReadOnlyList<string> SymbolicArrayDefault { get; }

        /// <summary>
        /// See description of <see cref="IClrEnumValueInfo.SymbolicDefault"/>.
        /// </summary>
        string SymbolicItemDefault { get; }

        /// <summary>
        /// Type of the C#/CLR enum that is to be 'attached' to the enum based scalar value type.
        /// </summary>
        System.Type EnumType { get; }
    }
}
