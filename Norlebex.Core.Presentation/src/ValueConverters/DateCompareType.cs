namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// Types of operations for comparing dates
    /// </summary>
    public enum DateCompareType
    {
        /// <summary>
        /// The dates are equal
        /// </summary>
        Equal,

        /// <summary>
        /// The dates are not equal
        /// </summary>
        NotEqual,

        /// <summary>
        /// The date is later in comparison to another one
        /// </summary>
        Later,

        /// <summary>
        /// The date is earlier in comparison to another one
        /// </summary>
        Earlier,

        /// <summary>
        /// The date is later or equal in comparison to another one
        /// </summary>
        LaterOrEqual,

        /// <summary>
        /// The date is earlier or equal in comparison to another one
        /// </summary>
        EarlierOrEqual
    }
}
