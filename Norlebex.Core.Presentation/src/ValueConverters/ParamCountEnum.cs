namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// Parameter count from the converter
    /// </summary>
    public enum ParamCountEnum
    {
        /// <summary>
        /// There are at least defined parameters, but maybe more.
        /// </summary>
        AtLeast,

        /// <summary>
        /// There are exactly defined parameters, no more are allowed.
        /// </summary>
        Exact
    }
}
