/*
 * Root of the expression tree. Each evaluation mode throws NotSupportedException by default and
 * subclasses override only the modes they support, so the mode the caller picks propagates through
 * the whole tree.
 */
using System;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public abstract class Expression
    {
        public virtual int EvaluateInt(object[] values)
        {
            throw new NotSupportedException();
        }

        public virtual double EvaluateDouble(object[] values)
        {
            throw new NotSupportedException();
        }

        public virtual bool EvaluateBool(object[] values)
        {
            throw new NotSupportedException();
        }
    }
}
