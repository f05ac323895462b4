/*
 * Evaluates a binary operator node by evaluating both children in the requested mode and combining
 * them by the OperandType copied from the token. Add, Sub, Mul and Div work in int and double
 * mode, LogicalAnd and LogicalOr in bool mode, and an operator asked for in another mode throws
 * NotSupportedException.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class OperandExpression : BinaryExpression
    {
        private readonly OperandType _op;

        public OperandExpression(OperandToken token)
        {
            _op = token.OperandType;
        }

        public override int EvaluateInt(object[] values)
        {
            // Both children are evaluated before the operator is checked, so a failing child
            // throws even when the operator would not apply in this mode.
            var left = LeftExpression.EvaluateInt(values);
            var right = RightExpression.EvaluateInt(values);

            if (_op == OperandType.Add)
            {
                return left + right;
            }

            if (_op == OperandType.Sub)
            {
                return left - right;
            }

            if (_op == OperandType.Mul)
            {
                return left * right;
            }

            if (_op == OperandType.Div)
            {
                // Integer division truncates toward zero and throws DivideByZeroException on zero:
                // 7/2 gives 3 here, while 7.0/2.0 in EvaluateDouble gives 3.5.
                return left / right;
            }

            throw new NotSupportedException();
        }

        public override bool EvaluateBool(object[] values)
        {
            // Both sides are always computed, so there is no short-circuit; the results match &&
            // for '^' and || for 'v'.
            var left = LeftExpression.EvaluateBool(values);
            var right = RightExpression.EvaluateBool(values);

            if (_op == OperandType.LogicalAnd)
            {
                return left ? right : false;
            }

            if (_op == OperandType.LogicalOr)
            {
                return !left ? right : true;
            }

            throw new NotSupportedException();
        }

        public override double EvaluateDouble(object[] values)
        {
            var left = LeftExpression.EvaluateDouble(values);
            var right = RightExpression.EvaluateDouble(values);

            if (_op == OperandType.Add)
            {
                return left + right;
            }

            if (_op == OperandType.Sub)
            {
                return left - right;
            }

            if (_op == OperandType.Mul)
            {
                return left * right;
            }

            if (_op == OperandType.Div)
            {
                // Double division by zero does not throw; it yields infinity or NaN.
                return left / right;
            }

            throw new NotSupportedException();
        }
    }
}
