using System;

namespace Norlebex.ModelFramework
{
    /// <summary>
    /// Specifies how (C#/CLR) enumerators are translated into the internal model representation which does not need
    /// to know the actual enum type per se.
    /// </summary>
    [Flags]
    public enum EnumConversionStrategy
    {
        /// <summary>
        /// The enumerator symbols are used to match and translate the enum field found in a customer domain
        /// blueprint.
        /// </summary>
        MatchByName = 1,

        /// <summary>
        /// The enumerator values are used to match and translate the enum field found in a customer domain
        /// blueprint.
        /// </summary>
        MatchByValue = 2,

        /// <summary>
        /// Both, the enumerator symbols and values are taken into account to match and translate the enum field
        /// found in a customer domain blueprint. The meaning is 'currying':
        /// <code>
        /// bool throwOnUnmatchedItem;
        /// switch (EnumConversionStrategy strategy)
        /// {
        ///   case MatchByName:
        ///     throwOnUnmatchedItem = false;
        ///     break;
        ///   case MatchByValue:
        ///     throwOnUnmatchedItem = false;
        ///     break;
        ///   case MatchByNameAndValue:
        ///     throwOnUnmatchedItem = true;
        ///     break;
        ///   case IgnoreUnmatchedSourceItems:
        ///     throwOnUnmatchedItem = false;
        ///     break;
        /// }
        /// </code>
        /// 1). If the enum symbol is present in the model, this contributes to a match (if e.g. <see cref="MatchByName" />
        /// is set).
        /// 2). If <see cref="MatchByValue"/> is set, the enumeration value is matched subsequently.
        /// 3). If this still doesn't give result... an exception is thrown and aborts the entire translation.
        /// </summary>
        MatchByNameAndValue = 3,

        /// <summary>
        /// This is the 'joker' enumeration. It permits that unmatchable enumerators are silently ignored (see
        /// <see cref="MatchByNameAndValue"/> for the workflow). Usage could be if you would like to ship a
        /// blueprint with a few advanced features indirectly accessible that are just not planned for the
        /// first product on the target HW. (So you then can plan your feature configuration from there).
        /// </summary>
        IgnoreUnmatchedSourceItems = 4
    }
}
