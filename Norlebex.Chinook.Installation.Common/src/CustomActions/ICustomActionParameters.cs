/*
 * Parameter source for a custom action; ReadParameters loads the values and returns false when
 * they are invalid.
 */
namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public interface ICustomActionParameters
    {
        bool ReadParameters();
    }
}
