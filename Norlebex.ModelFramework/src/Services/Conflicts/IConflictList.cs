using System;
using System.Collections.Generic;

namespace Norlebex.ModelFramework.Services.Conflicts
{
    /// <summary>
    /// Flags enum, so a conflict can combine several types; the values are single bits.
    /// </summary>
    [Flags]
    public enum ModelFrameworkConflictType
    {
        /// <summary>
        /// The target expects a property that the source data does not contain.
        /// </summary>
        MissingInSource = 1,
        /// <summary>
        /// No matching child node could be found for the key.
        /// </summary>
        NodeKeyIncompatible = 2,
        /// <summary>
        /// The source contains a property that the target does not know.
        /// </summary>
        NotSupportedInTarget = 4,
        /// <summary>
        /// The stored type differs from the declared property type.
        /// </summary>
        TypeMismatch = 8,
        /// <summary>
        /// The value lay outside the range.
        /// </summary>
        ValueOutOfRange = 16,

        /// <summary>
        /// The value is accepted as it is but wouldn't make much sense
        /// E.g. the ReceiverLevel adjusted in the TargetConfig that is out of range for the actual HTEL
        /// </summary>
        FatalValueOutOfRange = 32
    }

    /// <summary>
    /// Collection of conflicts gathered during a transformation, with lookups by property name,
    /// conflict type or conflict class.
    /// </summary>
    public interface IConflictList : IEnumerable<ITransformationConflict>
    {
        #region Default

        /// <summary>
        /// Clear all conflicts.
        /// </summary>
        void Clear();

        /// <summary>
        /// Add a conflict to the list.
        /// </summary>
        void Add(ITransformationConflict conflict);

        /// <summary>
        /// Adds each conflict in the given sequence.
        /// </summary>
        void AddRange(IEnumerable<ITransformationConflict> conflicts);

        /// <summary>
        /// Removes a conflict from the list.
        /// </summary>
        /// <returns>true: if successfully removed, false: if not.</returns>
        bool Remove(ITransformationConflict conflict);

        /// <summary>
        /// Removes each of the given conflicts.
        /// </summary>
        void RemoveAll(IEnumerable<ITransformationConflict> conflicts);

        #endregion

        #region Get

        /// <summary>
        /// Returns the conflicts for the given property name.
        /// </summary>
        IEnumerable<ModelFrameworkTransformationConflict> Get(string propertyName);
        /// <summary>
        /// Returns the conflicts of the given type.
        /// </summary>
        IEnumerable<ModelFrameworkTransformationConflict> Get(ModelFrameworkConflictType conflictType);
        /// <summary>
        /// Returns the conflicts matching both the type and the property name.
        /// </summary>
        IEnumerable<ModelFrameworkTransformationConflict> Get(ModelFrameworkConflictType conflictType, string propertyName);
        /// <summary>
        /// Returns the conflicts of the given class.
        /// </summary>
        IEnumerable<TConflict> Get<TConflict>() where TConflict : class, ITransformationConflict;
        
        /// <summary>
        /// Returns the first matching conflict, or null when there is none.
        /// </summary>
        ModelFrameworkTransformationConflict FirstOrNull(string propertyName);
        /// <summary>
        /// Returns the first conflict of the given type, or null.
        /// </summary>
        ModelFrameworkTransformationConflict FirstOrNull(ModelFrameworkConflictType conflictType);
        /// <summary>
        /// Returns the first conflict matching both the type and the name, or null.
        /// </summary>
        ModelFrameworkTransformationConflict FirstOrNull(ModelFrameworkConflictType conflictType, string propertyName);
        /// <summary>
        /// Returns the first conflict of the given class, or null.
        /// </summary>
        TConflict FirstOrNull<TConflict>() where TConflict : class, ITransformationConflict;

        #endregion

        #region Count

        /// <summary>
        /// Number of conflicts in the list.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Number of conflicts for the property name.
        /// </summary>
        int GetCount(string propertyName);
        /// <summary>
        /// Number of conflicts of the type.
        /// </summary>
        int GetCount(ModelFrameworkConflictType conflictType);
        /// <summary>
        /// Number of conflicts matching both the type and the name.
        /// </summary>
        int GetCount(ModelFrameworkConflictType conflictType, string propertyName);
        /// <summary>
        /// Number of conflicts of the class.
        /// </summary>
        int GetCount<TConflict>() where TConflict : class, ITransformationConflict;
        #endregion
    }

    /// <summary>
    /// Base interface for a conflict; InstanceId distinguishes individual occurrences.
    /// </summary>
    public interface ITransformationConflict
    {
        /// <summary>
        /// Gets the identifier for this instance of a transformation conflict
        /// </summary>
        Guid InstanceId { get; }
    }
    
}
