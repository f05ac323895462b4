/*
 * Scanner token carrying an Int32 parsed with invariant culture, tagged TokenType.IntLiteral for
 * the parser to turn into an IntLiteral.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class IntLiteralToken : Token
    {
        public IntLiteralToken(int value)
        {
            Value = value;
            Type = TokenType.IntLiteral;
        }

        public int Value { get; private set; }
    }
}
