/*
 * Applies a prefix operator to its single child: Add passes the value through and Sub negates it
 * in int and double mode, while LogicalNot negates it in bool mode.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class UnaryOperandExpression : UnaryExpression
    {
        private readonly OperandType _op;

        public UnaryOperandExpression(OperandToken token)
        {
            _op = token.OperandType;
        }

        public override int EvaluateInt(object[] values)
        {
            var value = Expression.EvaluateInt(values);

            // The parser skips a leading '+' without building a node, so nodes it creates hold Sub
            // or LogicalNot.
            if (_op == OperandType.Add)
            {
                return value;
            }
            
            if(_op == OperandType.Sub)
            {
                return -value;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// A Sub node evaluated in bool mode, or a LogicalNot node in int or double mode, throws
        /// NotSupportedException.
        /// </summary>
        public override bool EvaluateBool(object[] values)
        {
            var value = Expression.EvaluateBool(values);
            if (_op == OperandType.LogicalNot)
            {
                return !value;
            }
            throw new NotSupportedException();
        }

        public override double EvaluateDouble(object[] values)
        {
            var value = Expression.EvaluateDouble(values);

            if (_op == OperandType.Add)
            {
                return value;
            }
            
            if(_op == OperandType.Sub)
            {
                return -value;
            }

            throw new NotSupportedException();
        }
    }
}
