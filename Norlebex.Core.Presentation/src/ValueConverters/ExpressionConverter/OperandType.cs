namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    /// <summary>
    /// Types of operands supported by the <see cref="ExpressionConverter"/>.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]
    public enum OperandType
    {
        /// <summary>
        /// The operand is additive
        /// </summary>
        Add = 0,

        /// <summary>
        /// The operand is subtractive
        /// </summary>
        Sub = 1,

        /// <summary>
        /// The operand is multiplicative
        /// </summary>
        Mul = 2,

        /// <summary>
        /// The operand is divisive
        /// </summary>
        Div = 3,

        /// <summary>
        /// The operand is describing the logical "||" operation
        /// </summary>
        LogicalOr = 4,

        /// <summary>
        /// The operand is describing the logical "&&" operation
        /// </summary>
        LogicalAnd = 5,
        
        /// <summary>
        /// The operand is describing the logical "!" operation
        /// </summary>
        LogicalNot = 6
    }
}
