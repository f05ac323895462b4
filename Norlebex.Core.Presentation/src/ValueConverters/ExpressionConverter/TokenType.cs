namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    /// <summary>
    /// The type of grammatically token of the <see cref="ExpressionConverter"/>.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]
    public enum TokenType
    {
        /// <summary>
        /// The token represents an integer literal
        /// </summary>
        IntLiteral = 0,

        /// <summary>
        /// The token represents a double literal
        /// </summary>
        DoubleLiteral = 1,

        /// <summary>
        /// The token represents an additive or subtractive operation
        /// </summary>
        AddSub = 2,

        /// <summary>
        /// The token represents a multiplicative or divisive operation
        /// </summary>
        MulDiv = 3,

        /// <summary>
        /// The token represents a placeholder e.g. &lt;Placeholder&gt;
        /// </summary>
        Placeholder = 4,

        /// <summary>
        /// The token is describing the open parenthesis "(" 
        /// </summary>
        OpenParenthesis = 5,

        /// <summary>
        /// The token is describing the close parenthesis ")" 
        /// </summary>
        CloseParenthesis = 6,

        /// <summary>
        /// The token is describing the logical "||" operation
        /// </summary>
        LogicalOr = 7,

        /// <summary>
        /// The token is describing the logical "&&" operation
        /// </summary>
        LogicalAnd = 8,

        /// <summary>
        /// The token is describing the logical "!" operation
        /// </summary>
        LogicalNot = 9
    }
}
