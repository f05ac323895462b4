using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services.Conflicts
{
    /// <summary>
    /// Default implementation for an <see cref="IConflictList"/>.
    /// </summary>
    public class ConflictList : IConflictList, IEnumerable<ITransformationConflict>
    {
        /// <summary>
        /// The index of the first element of the conflict scope.
        /// </summary>
        private int _scopeStartIndex;

        /// <summary>
        /// The number of elements of the conflict scope.
        /// </summary>
        private int _scopeCount;

        /// <summary>
        /// A list of all IModelFrameworkConflicts.
        /// </summary>
        private readonly List<ITransformationConflict> _conflicts;

        /// <summary>
        /// Indicates, whether this <see cref="IConflictList"/> is currently enumerated or not.
        /// </summary>
        private bool _isEnumerated;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConflictList"/> class.
        /// </summary>
        public ConflictList()
        {
            _conflicts = new List<ITransformationConflict>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConflictList"/> class.
        /// </summary>
        /// <param name="conflicts">The conflicts.</param>
        public ConflictList(IEnumerable<ITransformationConflict> conflicts)
        {
            ModelFrameworkGuard.ArgumentNotNull(conflicts, "conflicts");
            _conflicts = new List<ITransformationConflict>(conflicts);
            // All given conflicts make up the initial scope, which starts at index 0.
            _scopeCount = _conflicts.Count;
        }

        /// <summary>
        /// Sets the scope.
        /// </summary>
        /// <param name="scopeStartIndex">Start index of the scope.</param>
        /// <param name="scopeCount">The scope count.</param>
        /// <exception cref="System.ArgumentException">Trying to create an invalid scope.</exception>
        public void SetScope(int scopeStartIndex, int scopeCount)
        {
            // The scope must fit inside the list. For example, with 5 items, start 3 and count 2
            // is allowed, but start 3 and count 3 throws.
            if (scopeStartIndex < 0 || scopeCount < 0 || scopeStartIndex + scopeCount > _conflicts.Count)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Tried to set invalid scope in conflict list with '{0}' elements: Start '{1}', count '{2}'.",
                        _conflicts.Count,
                        scopeStartIndex,
                        scopeCount));
            }

            _scopeStartIndex = scopeStartIndex;
            _scopeCount = scopeCount;
        }

        /// <summary>
        /// Gets the start index of the scope.
        /// </summary>
        /// <value>The scope start index.</value>
        /// <remarks>This method is only used to margin the life time of a nested <see cref="IConflictList"/>. In a nested
        /// conflict list it is necessary to know the position of the scope. This is needed because other conflict may
        /// already be a part of it.</remarks>
        public int ScopeStartIndex
        {
            // Nested lists read this value to find where their own scope begins among conflicts
            // already in the shared list.
            get
            {
                return _scopeStartIndex;
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            AssertNotInEnumeration();

            // Clearing removes only the scoped range, so conflicts that belong to outer scopes
            // stay in place.
            if (_scopeCount > 0)
            {
                // RemoveRange shifts later items down by the removed count, so scopes that start
                // after this one would have stale start indexes.
                _conflicts.RemoveRange(_scopeStartIndex, _scopeCount);
                _scopeCount = 0;
            }
        }

        /// <summary>
        /// Adds the specified conflict.
        /// </summary>
        /// <param name="conflict">The conflict.</param>
        /// <exception cref="InvalidOperationException">Thrown if this method is invoked while enumerating this
        /// interface.</exception>
        public void Add(ITransformationConflict conflict)
        {
            // Null conflicts are dropped silently, and the enumeration check is skipped for them.
            if (conflict != null)
            {
                AssertNotInEnumeration();

                // If existing conflicts must not be overwritten
                if (_scopeStartIndex + _scopeCount < _conflicts.Count)
                {
                    _conflicts.Insert(_scopeStartIndex + _scopeCount, conflict);
                }
                else
                {
                    _conflicts.Add(conflict);
                }

                _scopeCount++;
            }
        }

        /// <summary>
        /// Adds the range of conflicts.
        /// </summary>
        /// <param name="conflicts">The conflicts.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="conflicts" /> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">Thrown if this method is invoked while enumerating this
        /// interface.</exception>
        public void AddRange(IEnumerable<ITransformationConflict> conflicts)
        {
            ModelFrameworkGuard.ArgumentNotNull(conflicts, "conflicts");
            AssertNotInEnumeration();

            // If existing conflicts must not be overwritten
            if (_scopeStartIndex + _scopeCount < _conflicts.Count)
            {
                // The conflicts are counted again after being inserted, so a sequence that gives
                // different results when read twice would leave the count wrong.
                _conflicts.InsertRange(_scopeStartIndex + _scopeCount, conflicts);
            }
            else
            {
                _conflicts.AddRange(conflicts);
            }

            // Unlike Add, null items in the range are inserted and counted.
            _scopeCount += conflicts.Count();
        }

        /// <summary>
        /// Removes the specified conflict.
        /// </summary>
        /// <param name="conflict">The conflict.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="conflict" /> is <see langword="null" />.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown if this method is invoked while enumerating this
        /// interface.</exception>
        public bool Remove(ITransformationConflict conflict)
        {
            ModelFrameworkGuard.ArgumentNotNull(conflict, "conflict");
            AssertNotInEnumeration();

            // The search covers only the scope. Removing the first equal item and returning at
            // once avoids index shifts during the loop.
            for (int i = _scopeStartIndex; i < _scopeStartIndex + _scopeCount; i++)
            {
                if (_conflicts[i].Equals(conflict))
                {
                    _conflicts.RemoveAt(i);
                    _scopeCount--;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes all conflicts.
        /// </summary>
        /// <param name="conflicts">The conflicts.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="conflicts" /> is <see langword="null" />.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown if this method is invoked while enumerating this
        /// interface.</exception>
        public void RemoveAll(IEnumerable<ITransformationConflict> conflicts)
        {
            ModelFrameworkGuard.ArgumentNotNull(conflicts, "conflicts");

            // Each conflict removes at most one equal entry, so duplicates in the argument remove
            // duplicates in the list one by one.
            foreach (ITransformationConflict conflict in conflicts)
            {
                Remove(conflict);
            }
        }

        /// <summary>
        /// Gets the <see cref="ModelFrameworkTransformationConflict" />s that are associated with the given
        /// <paramref name="propertyName" />.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>Enumeration containing all conflicts for the <paramref name="propertyName" />.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="propertyName" /> is <see langword="null" />
        /// .</exception>
        public IEnumerable<ModelFrameworkTransformationConflict> Get(string propertyName)
        {
            ModelFrameworkGuard.ArgumentNotNull(propertyName, "propertyName");
            return Get<ModelFrameworkTransformationConflict>().Where(conflict => conflict.PropertyName == propertyName);
        }

        /// <summary>
        /// Gets the <see cref="ModelFrameworkTransformationConflict" />s that are of the given type.
        /// </summary>
        /// <param name="conflictType">The type of the conflict.</param>
        /// <returns>Enumeration containing all conflicts of the specified <paramref name="conflictType" />.</returns>
        public IEnumerable<ModelFrameworkTransformationConflict> Get(ModelFrameworkConflictType conflictType)
        {
            return Get<ModelFrameworkTransformationConflict>().Where(conflict => conflict.Is(conflictType));
        }

        /// <summary>
        /// Gets the <see cref="ModelFrameworkTransformationConflict" />s that of the given type for the given
        /// property.
        /// </summary>
        /// <param name="conflictType">The type of the conflict.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>Enumeration containing all conflicts of the specified <paramref name="conflictType" /> for the
        /// <paramref name="propertyName" />.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="propertyName" /> is <see langword="null" />
        /// .</exception>
        public IEnumerable<ModelFrameworkTransformationConflict> Get(ModelFrameworkConflictType conflictType, string propertyName)
        {
            ModelFrameworkGuard.ArgumentNotNull(propertyName, "propertyName");
            return Get<ModelFrameworkTransformationConflict>().Where(conflict => conflict.Is(conflictType) && conflict.PropertyName == propertyName);
        }

        /// <summary>
        /// Get all the conflicts of the typeof {TConflict}
        /// </summary>
        /// <typeparam name="TConflict">The conflict type.</typeparam>
        /// <returns>Enumeration containing only conflicts of type <typeparamref name="TConflict"/>.</returns>
        /// <remarks>
        /// It gets the conflicts in the conflict scope of this instance only.
        /// </remarks>
        public IEnumerable<TConflict> Get<TConflict>() where TConflict : class, ITransformationConflict
        {
            // Conflicts of other types are filtered out silently, never cast with an error.
            return GetConflicts().Select(c => c as TConflict).Where(c => c != null);
        }

        /// <summary>
        /// Gets the first conflict for the specified <paramref name="propertyName" /> or null if no conflict exists.
        /// </summary>
        /// <param name="propertyName">Specifying <paramref name="propertyName" />.</param>
        /// <returns>The conflict or null.</returns>
        public ModelFrameworkTransformationConflict FirstOrNull(string propertyName)
        {
            return Get(propertyName).FirstOrDefault();
        }

        /// <summary>
        /// Gets the first conflict of the given type or null if no conflict exists.
        /// </summary>
        /// <param name="conflictType">Type of the conflict.</param>
        /// <returns>The conflict or null.</returns>
        public ModelFrameworkTransformationConflict FirstOrNull(ModelFrameworkConflictType conflictType)
        {
            return Get(conflictType).FirstOrDefault();
        }

        /// <summary>
        /// Gets the first conflict of the given type and for the specified <paramref name="propertyName" /> or null
        /// if no conflict exists.
        /// </summary>
        /// <param name="conflictType">Type of the conflict.</param>
        /// <param name="propertyName">Specifying <paramref name="propertyName" />.</param>
        /// <returns>The conflict or null.</returns>
        public ModelFrameworkTransformationConflict FirstOrNull(ModelFrameworkConflictType conflictType, string propertyName)
        {
            return Get(conflictType, propertyName).FirstOrDefault();
        }

        /// <summary>
        /// Gets the first conflict of type TConflict.
        /// </summary>
        /// <typeparam name="TConflict">The conflict type.</typeparam>
        /// <returns>The conflict or null.</returns>
        /// <remarks>
        /// It gets the conflicts in the conflict scope of this instance only.
        /// </remarks>
        public TConflict FirstOrNull<TConflict>() where TConflict : class, ITransformationConflict
        {
            return Get<TConflict>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the number of current <see cref="IModelFrameworkConflict" />.
        /// </summary>
        public int Count
        {
            get
            {
                // This is the size of the scope, not of the whole underlying list.
                return _scopeCount;
            }
        }

        /// <summary>
        /// Gets the number of <see cref="ModelFrameworkTransformationConflict" />s that are associated with the given
        /// <paramref name="propertyName" />.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Number of occurred conflicts for the <paramref name="propertyName" />.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="propertyName" /> is <see langword="null" />
        /// .</exception>
        public int GetCount(string propertyName)
        {
            return Get(propertyName).Count();
        }

        /// <summary>
        /// Gets the number of <see cref="ModelFrameworkTransformationConflict" />s that are of the given type.
        /// </summary>
        /// <param name="conflictType">The type of the conflict.</param>
        /// <returns>Number of occurred conflicts of the specified <paramref name="conflictType" />.</returns>
        public int GetCount(ModelFrameworkConflictType conflictType)
        {
            return Get(conflictType).Count();
        }

        /// <summary>
        /// Gets the number of <see cref="ModelFrameworkTransformationConflict" />s that of the given type for the
        /// given property.
        /// </summary>
        /// <param name="conflictType">The type of the conflict.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// Number of occurred conflicts of the specified <paramref name="conflictType" /> for the
        /// <paramref name="propertyName" />.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="propertyName" /> is <see langword="null" />
        /// .</exception>
        public int GetCount(ModelFrameworkConflictType conflictType, string propertyName)
        {
            return Get(conflictType, propertyName).Count();
        }

        /// <summary>
        /// Gets the number of conflicts of a certain conflict inherited from ITransformationConflict in the current scope.
        /// </summary>
        /// <typeparam name="TConflict">The conflict type.</typeparam>
        /// <returns>Number of occured conflicts.</returns>
        public int GetCount<TConflict>() where TConflict : class, ITransformationConflict
        {
            return Get<TConflict>().Count();
        }

        /// <summary>
        /// Gets an enumerator that iterates through all containing <see cref="IModelFrameworkConflict" />s.
        /// </summary>
        /// <returns>An enumerator that iterates through all containing
        /// <see cref="IModelFrameworkConflict" />s.</returns>
        public IEnumerator<ITransformationConflict> GetEnumerator()
        {
            // When the scope covers the whole list, the plain List enumerator is used. It does not
            // set the enumeration flag, but List's own version check still guards against changes.
            if (_scopeStartIndex == 0 && _scopeCount == _conflicts.Count)
            {
                // Enumerating all elements - takes place at the end of the transformation.
                return _conflicts.GetEnumerator();
            }

            // Enumerating only a scope - nested static transformer.
            return new ConflictEnumerator(this);
        }

        /// <summary>
        /// Returns a string that represents the current object. All conflicts are transformed to strings
        /// by calling ToString() of their respective <see cref="ITransformationConflict"/>.
        /// Each conflict represents a new line.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            // foreach disposes the enumerator, which resets the enumeration flag even if ToString
            // of a conflict throws.
            foreach (ITransformationConflict conflict in this)
            {
                result.AppendLine(conflict.ToString());
            }

            return result.ToString();
        }

        /// <summary>
        /// Gets an enumerator that iterates through all containing conflicts.
        /// </summary>
        /// <returns>An enumerator that iterates through all containing conflicts.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the conflicts in the conflict scope of this instance.
        /// </summary>
        /// <returns>The conflicts in the current scope.</returns>
        private IEnumerable<ITransformationConflict> GetConflicts()
        {
            // Returning this sends filtering through the scoped GetEnumerator, so every query sees
            // only the current scope.
            return this;
        }

        /// <summary>
        /// Ensures that this instance is not modified while it is being enumerated.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if this instance is currently enumerated.</exception>
        private void AssertNotInEnumeration()
        {
            // The flag is set only by ConflictEnumerator, so only partial-scope enumeration blocks
            // changes.
            if (_isEnumerated)
            {
                throw new InvalidOperationException(
                    "Trying to modify an IConflictList while it is being enumerated. Did you forget to Dispose() an enumerator?");
            }
        }

        /// <summary>
        /// Implements the <see cref="IConflictList"/> enumerator.
        /// </summary>
        private class ConflictEnumerator : IEnumerator<ITransformationConflict>
        {
            /// <summary>
            /// The conflict list to iterate.
            /// </summary>
            private readonly ConflictList _conflictList;

            /// <summary>
            /// The current index of the conflict list.
            /// </summary>
            private int _currentIndex;

            /// <summary>
            /// Initializes a new instance of the <see cref="ConflictEnumerator" /> class.
            /// </summary>
            /// <param name="conflictList">The conflict list.</param>
            public ConflictEnumerator(ConflictList conflictList)
            {
                _conflictList = conflictList;

                if (_conflictList._isEnumerated)
                {
                    throw new InvalidOperationException(
                        "The IConfigList is allreay being enumerated and supports only 1 concurrent enumerator. did " +
                        "you forget to Dispose() an enumerator?");
                }

                // The flag stays set until Dispose, so an enumerator that is dropped without
                // disposal blocks all later changes and enumerations.
                _conflictList._isEnumerated = true;

                Reset();
            }

            /// <summary>
            /// Releases all resources used by this <see cref="T:System.Collections.IEnumerator"/>.
            /// </summary>
            public void Dispose()
            {
                if (_conflictList != null)
                {
                    _conflictList._isEnumerated = false;
                }
            }

            /// <summary>
            /// Moves to the next element of the conflict list.
            /// </summary>
            /// <returns><c>true</c> if the new current index is valid, else <c>false</c>.</returns>
            public bool MoveNext()
            {
                _currentIndex++;
                return IsValidIndex();
            }

            /// <summary>
            /// Resets the current index.
            /// </summary>
            public void Reset()
            {
                // Starting one before the scope start means the first MoveNext lands on the first
                // scoped item.
                _currentIndex = _conflictList._scopeStartIndex - 1;
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            /// <returns>The current element in the collection.</returns>
            public ITransformationConflict Current
            {
                get
                {
                    if (!IsValidIndex())
                    {
                        throw new InvalidOperationException("The enumerator is positioned before the first element of the collection or after the last element.");
                    }

                    return _conflictList._conflicts[_currentIndex];
                }
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            /// <returns>The current element in the collection.</returns>
            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// Determines whether the current index is valid.
            /// </summary>
            /// <returns><c>true</c> if the current index is valid, else <c>false</c>.</returns>
            private bool IsValidIndex()
            {
                // The bounds are read fresh on each call, so a scope change during enumeration
                // changes what is visited. An empty scope is never valid.
                return _currentIndex >= _conflictList._scopeStartIndex &&
                    _conflictList._scopeCount > 0 &&
                    _currentIndex < _conflictList._scopeStartIndex + _conflictList._scopeCount;
            }
        }
    }
}
