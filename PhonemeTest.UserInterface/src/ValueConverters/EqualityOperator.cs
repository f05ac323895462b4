/*
 * Lists five comparison operators, from less-than-or-equal through greater-than-or-equal.
 */
namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    public enum EqualityOperator
    {
        LessThanOrEqualTo,
        LessThan,
        EqualTo,
        GreaterThan,
        GreaterThanOrEqualTo
    }
}
