namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Types of hints, that the model transformer can respond.
    /// </summary>
    public interface IModelHint
    {
        /// <summary>Converting the hint to a friendly string.</summary>
        string ToString();

        /// <summary>The value of the hint.</summary>
        object Value { get; }

        /// <summary>The type of the property that has taken into account for the Hint. (Currently, we have two variations ValueProperty, ArrayProperty)</summary>
        PropertyType PropertyType { get; }
    }
}
