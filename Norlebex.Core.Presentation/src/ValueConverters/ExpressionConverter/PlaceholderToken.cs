/*
 * Token for '[n]' holding n as a UInt16, so placeholder indices run from 0 to 65535.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class PlaceholderToken : Token
    {
        public PlaceholderToken(UInt16 value)
        {
            Index = value;
            Type = TokenType.Placeholder;
        }

        public UInt16 Index { get; private set; }
    }
}
