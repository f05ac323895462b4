/*
 * Base for two-operand expression nodes; the parser sets both children before evaluation.
 */
namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public abstract class BinaryExpression : Expression
    {
        public Expression RightExpression { get; set; }
        public Expression LeftExpression { get; set; }
    }
}
