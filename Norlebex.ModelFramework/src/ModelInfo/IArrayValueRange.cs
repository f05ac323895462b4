namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Array (especially multi value) flavor of a value range.
    /// </summary>
    public interface IArrayValueRange : IValueRange
    {
        /// <summary>
        /// The minimal array length that is allowed within this range.
        /// </summary>
        int MinArrayLength { get; }

        /// <summary>
        /// The maximum array length that is allowed within this range.
        /// </summary>
        int MaxArrayLength { get; }

        /// <summary>
        /// The range of layers below possible, i.e. the range within which each atomic layer value has
        /// to be contained.
        /// </summary>
        IScalarValueRange ItemValueRange { get; }

        /// <summary>
        /// Helps to make a value array conform to the given range. For wrong-sized arrays (below min length or above max
        /// length), new instances with the right size are created.
        /// 
        /// Values that do not obey to the value range get replaced with the item default value here.
        /// </summary>
        /// <param name="value">Is an array value obeying to the value type of the range. May not be null. If there
        /// are elements that are uncovered by the range, these will be replaced with the corresponding item default
        /// values. If the array needs to grow, the range's item default values are used to fill in new 'gap' elements.
        /// </param>
        /// <param name="itemDefaultValue">Is the default item value to use in case where a condition needs to be
        /// enforced, e.g. if a value != default value nails down a certain layer hierarchy layer element.</param>
        /// <param name="arrayLengthChanged">Will be true if the array length was modified (shortened or prolonged)
        /// to obey the minimum or maximum range.</param>
        /// <param name="itemValueChanged">Will be true if item values were modified to obey the range. This
        /// is e.g. the case when array elements are ouside the itemValueRange.</param>
        bool TryForceToRange(ref object value, object itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged);
    }
}
