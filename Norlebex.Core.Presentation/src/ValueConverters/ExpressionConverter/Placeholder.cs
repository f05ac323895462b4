/*
 * Expression node that reads the bound value at a fixed index of the values array in whichever
 * mode is requested.
 */
namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class Placeholder : Expression
    {
        private readonly int _index = -1;

        public Placeholder(int index)
        {
            _index = index;
        }

        public override int EvaluateInt(object[] values)
        {
            // Unboxing needs the exact type, so a boxed int works only in int mode; an index past
            // the array end throws IndexOutOfRangeException.
            return (int)values[_index];
        }

        public override double EvaluateDouble(object[] values)
        {
            return (double) values[_index];
        }

        public override bool EvaluateBool(object[] values)
        {
            return (bool)values[_index];
        }
    }
}
