/*
 * Declares a public class in the expression namespace with no members.
 */
namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class Factor
    {
    }
}
