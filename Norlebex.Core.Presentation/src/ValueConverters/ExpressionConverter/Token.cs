/*
 * Base for scanner tokens; each subclass constructor sets Type, which the parser branches on.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public abstract class Token
    {
        public TokenType Type { get; protected set; }
    }
}
