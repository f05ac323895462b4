using Norlebex.ModelFramework.Helpers;

namespace Norlebex.ModelFramework.Services.Conflicts
{
    /// <summary>
    /// Extension method definitions for <see cref="ITransformationConflict"/>.
    /// </summary>
    public static class ITransformationConflictExtension
    {
        /// <summary>
        /// Determines whether the specified conflict is of type <see cref="ModelFrameworkTransformationConflict" />.
        /// </summary>
        /// <param name="thisConflict">this conflict.</param>
        /// <returns><c>true</c> if the specified conflict is a <see cref="ModelFrameworkTransformationConflict" />,
        /// otherwise <c>false</c>.</returns>
        public static bool IsModelFrameworkTransformationConflict(this ITransformationConflict thisConflict)
        {
            // This is a plain type test and is false for null.
            return thisConflict is ModelFrameworkTransformationConflict;
        }

        /// <summary>
        /// Determines whether a <see cref="ModelFrameworkTransformationConflict" /> is of the specified
        /// <paramref name="conflictType" />.
        /// </summary>
        /// <param name="thisConflict">this conflict.</param>
        /// <param name="conflictType">The conflict type.</param>
        /// <returns><c>true</c> if the <paramref name="thisConflict" /> could be parsed as
        /// <see cref="ModelFrameworkTransformationConflict" /> and the <see cref="ModelFrameworkTransformationConflict.ConflictType" />
        /// includes the given <paramref name="conflictType" />, else <c>false</c>.</returns>
        public static bool Is(this ITransformationConflict thisConflict, ModelFrameworkConflictType conflictType)
        {
            ModelFrameworkTransformationConflict conflict = thisConflict as ModelFrameworkTransformationConflict;
            // The conflict type is compared as bit flags, so a combined type matches if it shares
            // any bit. For example, a query for A or B finds a conflict of type A. Conflicts of
            // other classes, and null, always give false.
            return conflict != null && (conflict.ConflictType & conflictType) != 0;
        }
    }
}
