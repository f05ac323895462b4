/*
 * Token for '(' or ')', storing which one it is and the matching TokenType, OpenParenthesis or
 * CloseParenthesis, that the parser checks.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class ParenthesisToken : Token
    {
        public ParenthesisToken(ParenthesisType type)
        {
            ParenthesisType = type;
            Type = type == ExpressionConverter.ParenthesisType.Open 
                ? TokenType.OpenParenthesis 
                : TokenType.CloseParenthesis;

        }

        public ParenthesisType ParenthesisType { get; private set; }
    }
}
