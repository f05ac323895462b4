/*
 * Scanner token carrying an already parsed double, tagged TokenType.DoubleLiteral so the parser
 * turns it into a DoubleLiteral.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class DoubleLiteralToken : Token
    {
        public DoubleLiteralToken(double value)
        {
            Value = value;
            Type = TokenType.DoubleLiteral;
        }

        public double Value { get; private set; }
    }
}
