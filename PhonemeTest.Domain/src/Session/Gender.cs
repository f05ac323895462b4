/*
 * Gender values with explicit codes; Undefined is zero and therefore the default value of the
 * enum.
 */
namespace Norlebex.PhonemeTest.Domain.Session
{
    public enum Gender
    {
        Undefined = 0,
        Male = 1,
        Female = 2,
    }
}
