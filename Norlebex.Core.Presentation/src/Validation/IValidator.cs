namespace Norlebex.Core.Presentation.Validation
{
    /// <summary>
    /// Defines the interface for validator implementations.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Validates the specified value to the default validations.
        /// </summary>
        /// <param name="name">The name of the value to be validated.</param>
        /// <param name="value">The value to be validated.</param>
        /// <returns>Error message returns as translated string. Empty string otherwise.</returns>
        string Validate(string name, object value);
    }
}
