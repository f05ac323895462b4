/*
 * Node with one child Expression, which the parser assigns after reading the operand.
 */
namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class UnaryExpression : Expression
    {
        public Expression Expression { get; set; }
    }
}
