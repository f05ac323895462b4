namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    /// <summary>
    /// Types of parentheses supported by the <see cref="ExpressionConverter"/>.
    /// </summary>
    public enum ParenthesisType
    {
        /// <summary>
        /// The open parenthesis "("
        /// </summary>
        Open = 0,

        /// <summary>
        /// The close parenthesis ")"
        /// </summary>
        Close = 1
    }
}
