namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// Base class for LogicalOperatorValueConverterBase-Converters which simply specifies an enum which defines the 
    /// way operators are associated  
    /// </summary>
    public abstract class LogicalOperatorValueConverterBase : ValueConverterMarkupExtensionBase
    {
        /// <summary>
        /// This enum specifies the logical operator which allows to associate multiple binding values 
        /// </summary>
        public enum LogicalOperationType
        {
            /// <summary>
            /// The default converter constructor selects this operator. An unlisted numeric value
            /// is treated as LogicalAnd by the multi-converter, because only LogicalOr is tested.
            /// </summary>
            LogicalOr,
            LogicalAnd
        }

        /// <summary>
        /// Protected, so derived converters choose their own default operator.
        /// </summary>
        protected LogicalOperatorValueConverterBase(LogicalOperationType logicalOperation)
        {
            LogicalOperation = logicalOperation;
        }

        /// <summary>
        /// This Property determines whether the bound values are combined with a logical or or with a logical and
        /// </summary>
        public LogicalOperationType LogicalOperation { get; set; }
    }
}
