using System;

namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// C#/CLR enum based scalar flavor of <see cref="IValueInfo"/>. It basically adds several translation
    /// methods to convert layers (see also <code>Layer</code> in <see cref="IValueInfo"/>) to symbolic
    /// names and vice-versa.
    /// </summary>
    public interface IClrEnumValueInfo : IScalarValueInfo
    {
        /// <summary>
        /// Is the symbolic name of the default value (instead of the ordinal value). This is useful if
        /// the value property's Type is e.g. an enumeration type.
        /// </summary>
        string SymbolicDefault { get; }

        /// <summary>
        /// Type of the C#/CLR enum that is to be 'attached' to the enum based scalar value type.
        /// </summary>
        Type EnumType { get; }
    }
}
