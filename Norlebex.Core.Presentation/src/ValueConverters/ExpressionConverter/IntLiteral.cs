/*
 * Constant node for a digit run without a '.'; it only answers EvaluateInt, so double or bool
 * evaluation throws NotSupportedException.
 */
namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class IntLiteral : Expression
    {
        private readonly int _value;
        public IntLiteral(int value)
        {
            _value = value;
        }

        public override int EvaluateInt(object[] values)
        {
            return _value;
        }
    }
}
