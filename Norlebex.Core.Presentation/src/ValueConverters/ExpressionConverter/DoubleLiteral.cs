/*
 * Constant node for a number written with a '.'; it only answers EvaluateDouble, so int or bool
 * evaluation throws NotSupportedException.
 */
namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class DoubleLiteral : Expression
    {
        private readonly double _value;
        public DoubleLiteral(double value)
        {
            _value = value;
        }

        public override double EvaluateDouble(object[] values)
        {
            return _value;
        }
    }
}
