/*
 * Token for an operator character that keeps the exact OperandType for evaluation and groups it
 * into a TokenType for the parser: Add and Sub share AddSub, Mul and Div share MulDiv, and
 * LogicalOr and LogicalAnd each get their own type. The parser chooses a precedence level from
 * TokenType, while the expression nodes switch on OperandType.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class OperandToken : Token
    {
        public OperandToken(OperandType operandType)
        {
            OperandType = operandType;
            if (operandType == ExpressionConverter.OperandType.Add || operandType == ExpressionConverter.OperandType.Sub)
            {
                Type = TokenType.AddSub;

            }
            else if (operandType == ExpressionConverter.OperandType.Mul || operandType == ExpressionConverter.OperandType.Div)
            {
                Type = TokenType.MulDiv;
            }
            else if (operandType == ExpressionConverter.OperandType.LogicalOr)
            {
                Type = TokenType.LogicalOr;
            }
            else if (operandType == ExpressionConverter.OperandType.LogicalAnd)
            {
                Type = TokenType.LogicalAnd;
            }
            else
            {
                // Any remaining OperandType is tagged LogicalNot; the scanner reaches this branch
                // for '!'.
                Type = TokenType.LogicalNot;
            }
        }

        public OperandType OperandType { get; private set; }
    }
}
