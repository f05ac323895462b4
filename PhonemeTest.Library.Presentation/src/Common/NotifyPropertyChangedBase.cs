/*
 * Base class for view models that raise PropertyChanged. Most overloads pass the field, the new
 * value, this as sender and the property name or expression to ChangeAndNotify and Notify helpers
 * on the handler, while dictionary fields get a local comparison by content. Derived setters call
 * ChangeAndNotify and can use its bool result to tell whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Common
{
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool ChangeAndNotify<TField>(ref TField field, TField value, string propertyName)
        {
            return PropertyChanged.ChangeAndNotify(ref field, value, this, propertyName);
        }

        protected bool ChangeAndNotify<TField>(ref TField field, TField value, Expression<Func<TField>> property)
        {
            return PropertyChanged.ChangeAndNotify(ref field, value, this, property);
        }

        /// <summary>
        /// Chosen only when the field is declared exactly as IDictionary&lt;TKey, TValue&gt;, since
        /// a ref argument must match the parameter type; other dictionary field types use the
        /// general overload.
        /// </summary>
        protected bool ChangeAndNotify<TKey, TValue>(ref IDictionary<TKey, TValue> field, IDictionary<TKey, TValue> value,
                                                     string propertyName)
        {
            return ChangeAndNotify(PropertyChanged, ref field, value, this, propertyName);
        }

        protected void Notify(string propertyName)
        {
            PropertyChanged.Notify(this, propertyName);
        }

        [DebuggerStepThrough]
        private static bool ChangeAndNotify<TKey, TValue>(PropertyChangedEventHandler handler,
                                                          ref IDictionary<TKey, TValue> field,
                                                          IDictionary<TKey, TValue> fieldValue, object sender, string propertyName)
        {
            // Equal content keeps the existing instance in the field and raises nothing; for
            // example {b:2, a:1} replaced by {a:1, b:2} returns false.
            if (!ContentEquals(field, fieldValue))
            {
                field = fieldValue;
                handler.Notify(sender, propertyName);
                return true;
            }
            return false;
        }

        [DebuggerStepThrough]
        private static bool ContentEquals<TKey, TValue>(IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second)
        {
            // The same reference, or both null, counts as equal; only one null does not.
            if (first == second)
                return true;
            if ((first == null) || (second == null))
                return false;
            if (first.Count != second.Count)
                return false;

            // Sorting by key makes the check ignore insertion order, so keys need a default
            // ordering; pairs are then compared by KeyValuePair equality of key and value.
            var firstlist = first.OrderBy(p => p.Key).ToList();
            var secondlist = second.OrderBy(p => p.Key).ToList();

            return firstlist.SequenceEqual(secondlist);
        }
    }
}
