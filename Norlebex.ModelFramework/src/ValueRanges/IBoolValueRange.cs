namespace Norlebex.ModelFramework.ValueRanges
{
    /// <summary>
    /// Represents a value range for bool values.
    /// </summary>
    public interface IBoolValueRange : ISetValueRange<bool>
    {
    }
}
