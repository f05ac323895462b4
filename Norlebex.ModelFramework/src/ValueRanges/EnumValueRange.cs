/*
 * Models enumeration value ranges as sorted maps from numeric values to symbolic names, plus a
 * generic variant that also keeps a sorted set of CLR enum values and an array variant that
 * applies an item range to each array element. The untyped range answers lookups, membership and
 * forcing of ints, strings and boxed primitives; for ordered ranges, forcing snaps an out-of-range
 * number to the nearest declared value. The generic range builds its name pairs from the CLR enum,
 * or matches incoming pairs against it according to an EnumConversionStrategy, and adds set
 * operations over the typed values. Per closed enum type, a static constructor prebuilds the full
 * range with and without null. Instances built through the serialisation constructors hold no
 * pairs until SetValueNamePairs is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;
using System.Globalization;

namespace Norlebex.ModelFramework.ValueRanges
{
    public class EnumValueRange : IEnumValueRange
    {
        /// <summary>
        /// Keyed by numeric value, so every enumeration of pairs, names and NameValuePairs runs in
        /// ascending numeric order, which the ordered forcing logic depends on.
        /// </summary>
        SortedDictionary<int, string> _valueNamePairs;
        bool _isNullInRange;
        bool _isOrdered;

        /// <summary>
        /// The pairs are copied into a fresh sorted dictionary, so later changes to the caller's
        /// collection do not affect this range.
        /// </summary>
        public EnumValueRange(ICollection<KeyValuePair<int, string>> valueNamePairs, bool isNullInRange, bool isOrdered)
        {
            this.SetValueNamePairsInternal(valueNamePairs);

            this._isNullInRange = isNullInRange;
            this._isOrdered = isOrdered;
        }

        /// <summary>
        /// Leaves the pair dictionary null; every member that reads pairs goes through
        /// EnsureValueNamePairs, so SetValueNamePairs must run before use.
        /// </summary>
        protected EnumValueRange()
        {
            // only for serialisation
        }

        /// <summary>
        /// The setter is public, unlike IsOrdered's, so null membership can be changed after
        /// construction.
        /// </summary>
        public virtual bool IsNullInRange
        {
            get { return _isNullInRange; }
            set
            {
                _isNullInRange = value;
            }
        }

        public virtual bool IsOrdered
        {
            get { return _isOrdered; }
            protected set
            {
                _isOrdered = value;
            }
        }

        public IEnumerable<KeyValuePair<int, string>> ValueNamePairs
        {
            get
            {
                return this.EnsureValueNamePairs();
            }
        }


        /// <summary>
        /// Builds a new array on each call, swapping key and value of every pair; entries stay in
        /// ascending numeric order, not name order.
        /// </summary>
        public IEnumerable<KeyValuePair<string, int>> NameValuePairs
        {
            get
            {
                var valueNamePairs = this.EnsureValueNamePairs();
                KeyValuePair<string, int>[] result = new KeyValuePair<string, int>[valueNamePairs.Count];
                int pos = 0;
                foreach (var vp in valueNamePairs)
                {
                    result[pos] = new KeyValuePair<string, int>(vp.Value, vp.Key);
                    pos++;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the dictionary's live value collection rather than a copy, ordered by numeric
        /// value.
        /// </summary>
        public IEnumerable<string> Names
        {
            get { return this.EnsureValueNamePairs().Values; }
        }


        public virtual void SetValueNamePairs(ICollection<KeyValuePair<int, string>> valueNamePairs)
        {
            this.SetValueNamePairsInternal(valueNamePairs);
        }

        /// <summary>
        /// Unlike TryGetValue, this rejects a null name before searching and turns a miss into an
        /// ArgumentException that quotes the name.
        /// </summary>
        public int GetValue(string name)
        {
            ModelFrameworkGuard.ArgumentNotNull(name, "name");
            int result;
            if (this.TryGetValue(name, out result))
            {
                return result;
                
            }
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "enumeration does not contain an item with symbolic name '{0}'", name));
        }

        /// <summary>
        /// Names are not keys, so this scans linearly with ordinal, case-sensitive string equality;
        /// with duplicate names the one with the lowest numeric value wins. A miss sets value to 0,
        /// which may also be a real value, so callers must check the return.
        /// </summary>
        public bool TryGetValue(string name, out int value)
        {
            foreach (var valueNamePair in this.EnsureValueNamePairs())
            {
                if (valueNamePair.Value == name)
                {
                    value = valueNamePair.Key;
                    return true;
                }
            }
            value = 0;
            return false;
        }

        public string GetName(int value)
        {
            string result;
            if (this.TryGetName(value, out result))
            {
                return result;
            }
            throw new ArgumentException(
                String.Format(CultureInfo.InvariantCulture, "enumeration does not contain an entry with numeric value '{0}'", value));
        }

        /// <summary>
        /// A keyed lookup on the sorted dictionary, unlike the linear scan used for names.
        /// </summary>
        public bool TryGetName(int value, out string name)
        {
            return this.EnsureValueNamePairs().TryGetValue(value, out name);
        }

        public bool Contains(string name)
        {
            // Null is never looked up among the names; its membership is decided solely by the
            // IsNullInRange flag.
            if (name == null)
            {
                return this.IsNullInRange;
            }
            foreach (var valueNamePair in this.EnsureValueNamePairs())
            {
                if (valueNamePair.Value == name)
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int value)
        {
            return this.EnsureValueNamePairs().ContainsKey(value);
        }

        /// <summary>
        /// The other range must be an IEnumValueRange. Containment holds only when null is allowed
        /// here whenever it is allowed there, and each of the other's pairs has both its number and
        /// its name present here, though not necessarily paired together.
        /// </summary>
        public virtual bool ContainsRange(IValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
            ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IEnumValueRange), "otherRange");

            if (otherRange.IsNullInRange &&
                !this.IsNullInRange)
            {
                return false;
            }
            IEnumValueRange other = (IEnumValueRange)otherRange;
            foreach (var vp in other.ValueNamePairs)
            {
                // Number and name are checked separately, so {1:"A"} is contained in {1:"B",
                // 2:"A"}.
                if (!this.Contains(vp.Key))
                {
                    return false;
                }
                if (!this.Contains(vp.Value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Dispatches on the runtime type: null goes to the flag, strings to name lookup, and
        /// numeric primitives to value lookup. Non-primitive objects, including decimals and enum
        /// values, return false.
        /// </summary>
        public virtual bool Contains(object value)
        {
            if (value == null)
            {
                return this.IsNullInRange;
            }
            if (value is string)
            {
                return this.Contains((string)value);
            }

            Type valueType = value.GetType();

            if (!valueType.IsPrimitive)
            {
                return false;
            }
            // Bool and char are primitives that Convert could turn into ints, so they are rejected
            // explicitly to avoid matching by their numeric codes.
            if (valueType == typeof(bool))
            {
                return false;
            }
            if (valueType == typeof(char))
            {
                return false;
            }

            // Convert.ChangeType rounds floating values to the nearest integer, with halves going
            // to the even neighbour, so 2.5 tests 2 and 3.5 tests 4; values outside the Int32
            // range make the conversion throw.
            int intValue = (int)Convert.ChangeType(value, TypeCode.Int32, NumberFormatInfo.InvariantInfo);
            return this.Contains(intValue);
        }

        /// <summary>
        /// A name cannot be moved to a nearest neighbour, so this only reports membership: true
        /// with no change, or false with valueChanged set to signal the value could not be kept.
        /// Ordered ranges refuse strings and require the numeric overload.
        /// </summary>
        public virtual bool TryForceToRange(ref string value, out bool valueChanged)
        {
            if (this.IsOrdered)
            {
                throw new InvalidOperationException("Called TryForceToRange for a string value on an ordered enum - this is not supported. Please pass the numeric value.");
            }
            if (this.Contains(value))
            {
                valueChanged = false;
                return true;
            }
            valueChanged = true;
            return false;
        }

        /// <summary>
        /// Unordered ranges behave like a membership test, because there is no nearest value to
        /// fall back to; ordered ranges delegate to the snapping helper.
        /// </summary>
        public virtual bool TryForceToRange(ref int value, out bool valueChanged)
        {
            if (IsOrdered)
            {
                return TryForceOrderedEnumToRange(ref value, out valueChanged);
            }
            
            if (this.Contains(value))
            {
                valueChanged = false;
                return true;
            }
            valueChanged = true;
            return false;
                
        }


        /// <summary>
        /// Relies on the ascending key order of the pair dictionary. A value below the first key
        /// becomes the first key, a value above the last key becomes the last key, and a value
        /// between two keys takes the closer one, with ties going to the higher key. Returns false
        /// only when the range has no pairs.
        /// </summary>
        protected bool TryForceOrderedEnumToRange(ref int value, out bool valueChanged)
        {
            if (!this.IsOrdered)
            {
                throw new InvalidOperationException("Called TryForceOrderedEnumToRange on an unordered enum.");
            }

            if (this.Contains(value))
            {
                valueChanged = false;
                return true;
            }

            var vp = this.EnsureValueNamePairs();
            if (vp.Count == 0)
            {
                valueChanged = true;
                return false;
            }

            // The predecessor is null until the loop has passed the first key; successor always
            // holds the key currently being compared.
            int? predecessor = null;
            int successor = 0;
            int ct = 0;
            foreach (var v in vp)
            {
                // From the second key on, the key compared in the previous pass becomes the
                // predecessor.
                if (ct > 0)
                {
                    predecessor = successor;
                }

                successor = v.Key;
                if (value < successor)
                {
                    // No predecessor means the value lies below the smallest key, e.g. keys
                    // {1,5,10} with value 0 gives 1.
                    if (!predecessor.HasValue)
                    {
                        value = successor;
                    }
                    else
                    {
                        // With keys {1,5,10} and value 7: 7 is not below 1 or 5, and is below 10
                        // with predecessor 5, so startOffset is 2 and endOffset is 3 and the
                        // result is 5. With value 3, both offsets are 2 and the tie picks 5.
                        int startOffset = value - predecessor.Value;
                        int endOffset = successor - value;
                        value = endOffset <= startOffset ? successor : predecessor.Value;
                    }
                    valueChanged = true;
                    return true;
                }
                ct++;
            }

            // The loop finished without finding a larger key, so the value exceeds every key and
            // is clamped to the last one, e.g. 12 becomes 10.
            value = successor;
            valueChanged = true;
            return true;
        }

        /// <summary>
        /// Unboxes to the string or int overloads and writes the result back; a forced numeric
        /// primitive is stored back as a boxed int, so a long input comes back as an int. Other
        /// types cannot be forced and report failure.
        /// </summary>
        public virtual bool TryForceToRange(ref object value, out bool valueChanged)
        {
            if (value == null)
            {
                if (IsNullInRange)
                {
                    valueChanged = false;
                    return true;
                }
                valueChanged = true;
                return false;
            }

            if (value is string)
            {
                string stringValue = (string)value;
                // On an ordered range this path throws from the string overload instead of
                // returning false.
                if (this.TryForceToRange(ref stringValue, out valueChanged))
                {
                    value = stringValue;
                    return true;
                }
                return false;
            }

            Type valueType = value.GetType();
            if (valueType.IsPrimitive && valueType != typeof(bool) && valueType != typeof(char))
            {
                var intValue = (int)Convert.ChangeType(value, TypeCode.Int32, NumberFormatInfo.InvariantInfo);
                if (this.TryForceToRange(ref intValue, out valueChanged))
                {
                    value = intValue;
                    return true;
                }
                return false;
            }

            
            valueChanged = true;
            return false;
        }

        /// <summary>
        /// Builds the typed range through the matching constructor, so the pairs are checked
        /// against TClrEnum under the given strategy and may throw or drop unmatched items.
        /// </summary>
        public virtual IEnumValueRange<TClrEnum> ToClrEnumRange<TClrEnum>(EnumConversionStrategy options) 
            where TClrEnum : struct , IConvertible
        {
            return new EnumValueRange<TClrEnum>(this.EnsureValueNamePairs(), 
                                                options, this.IsNullInRange, this.IsOrdered);
        }

        // helpers
        protected bool ValueNamePairsNotNull
        {
            get { return _valueNamePairs != null; }
        }

        /// <summary>
        /// Every reader of the pairs goes through this guard, which is given a message about the
        /// pairs not yet being initialized.
        /// </summary>
        SortedDictionary<int, string> EnsureValueNamePairs()
        {
            return ModelFrameworkGuard.ValueNotNull(this._valueNamePairs, "value name pairs not yet initialized.");        
        }

        /// <summary>
        /// Rebuilds the dictionary from scratch; SortedDictionary.Add throws on a repeated numeric
        /// value, so duplicates in the input are rejected rather than overwritten.
        /// </summary>
        void SetValueNamePairsInternal(ICollection<KeyValuePair<int, string>> valueNamePairs)
        {
            ModelFrameworkGuard.ArgumentNotNull(valueNamePairs, "valueNamePairs");

            this._valueNamePairs = new SortedDictionary<int, string>();
            foreach (var valueNamePair in valueNamePairs)
            {
                this._valueNamePairs.Add(valueNamePair.Key, valueNamePair.Value);
            }
        }
    }

    /// <summary>
    /// Keeps the base pairs and a sorted set of matching CLR enum values side by side. Typed
    /// members such as Contains(TClrEnum), set operations and equality use only the typed set,
    /// while the inherited int and string members use the pairs.
    /// </summary>
    public class EnumValueRange<TClrEnum> : EnumValueRange, IEnumValueRange<TClrEnum>
        where TClrEnum : struct , IConvertible
    {
        /// <summary>
        /// Used when no strategy is passed: items are matched by name, and names absent from the
        /// CLR enum are skipped instead of raising an error.
        /// </summary>
        public readonly static EnumConversionStrategy DefaultConversionStrategy 
                                                    = EnumConversionStrategy.MatchByName | EnumConversionStrategy.IgnoreUnmatchedSourceItems;

        static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Shared per closed generic type and built once by the static constructor; both hold every
        /// declared enum value and are unordered.
        /// </summary>
        static readonly EnumValueRange<TClrEnum> _fullRangeHolder;
        static readonly EnumValueRange<TClrEnum> _fullRangeWithNullInRangeHolder;

        /// <summary>
        /// The public pair-based constructor overwrites this after its chained call; the other
        /// constructors keep this default.
        /// </summary>
        readonly EnumConversionStrategy _conversionStrategy = DefaultConversionStrategy;

        /// <summary>
        /// The set compares enum values by their underlying numbers, so iteration is ascending,
        /// which TryGetLowerValue and TryGetHigherValue rely on.
        /// </summary>
        SortedSet<TClrEnum> _systemEnumsInRange = new SortedSet<TClrEnum>();

        #region construction

        public EnumConversionStrategy EnumConversionStrategy { get { return this._conversionStrategy; } }
        public IEnumerable<TClrEnum> ItemsInRange { get { return this._systemEnumsInRange; } }


         /// <summary>
         /// Both full ranges reuse one pair dictionary and one value array, differing only in
         /// whether null is in range.
         /// </summary>
         static EnumValueRange()
         {
             TClrEnum[] enumCache = ModelFrameworkEnumConversion<TClrEnum>.Values.ToArray();
             var valueNamePairs = CreateIntStringDict(enumCache);

             _fullRangeHolder = new EnumValueRange<TClrEnum>(valueNamePairs, enumCache, false, false);
             _fullRangeWithNullInRangeHolder = new EnumValueRange<TClrEnum>(valueNamePairs, enumCache, true, false);
         }

        /// <summary>
        /// Init can be used to trigger the static constructor on platforms that don't automatically initialize static types 
        /// the first time a static member is accessed. For instance on the monotouch platform due to performance reasons.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// The pairs handed to the base are generated from the enum values themselves, so names and
        /// numbers always agree with the CLR declaration. CreateIntStringDict throws if two items
        /// share a numeric value.
        /// </summary>
        public EnumValueRange(IEnumerable<TClrEnum> itemsInRange, bool isNullInRange, bool isOrdered)
            : this(CreateIntStringDict(itemsInRange), itemsInRange, isNullInRange, isOrdered)
        {
             
        }

        /// <summary>
        /// An ordered range always adds MatchByValue so that names are also required to carry the
        /// CLR enum's numbers. The base pairs are then rebuilt from the matched enum values, so the
        /// caller's pairs survive only as far as they matched; unmatched pairs dropped by
        /// IgnoreUnmatchedSourceItems disappear from the range.
        /// </summary>
        public EnumValueRange(ICollection<KeyValuePair<int, string>> valueNamePairs, 
                              EnumConversionStrategy conversionStrategy, bool isNullInRange, bool isOrdered)
            : this(GetMatchingSystemEnumValues(valueNamePairs, isOrdered ? (conversionStrategy | EnumConversionStrategy.MatchByValue) : conversionStrategy),
                   isNullInRange, isOrdered)
        {

            this._conversionStrategy = isOrdered ? (conversionStrategy | EnumConversionStrategy.MatchByValue) : conversionStrategy;
        }

        /// <summary>
        /// Leaves both the pairs and the typed set unfilled beyond their defaults; the two-argument
        /// SetValueNamePairs fills both.
        /// </summary>
        protected EnumValueRange()
        {
            // only for serialisation
        }

        /// <summary>
        /// Callers must pass pairs and enum values that describe the same items, because nothing
        /// here cross-checks them.
        /// </summary>
        private EnumValueRange(ICollection<KeyValuePair<int, string>> metadataPairs, IEnumerable<TClrEnum> clrList, 
                               bool isNullInRange, bool isOrdered)
            : base(metadataPairs, isNullInRange, isOrdered)
        {
            ModelFrameworkGuard.ArgumentNotNull(clrList, "clrList");
            this._systemEnumsInRange = new SortedSet<TClrEnum>(clrList);
        }

        #endregion

        /// <summary>
        /// Sets the range from the set of string values and numeric values.
        /// Note that you will not be able to convert back to the "clr" enum
        /// as the respective items in the EnumValueRange cannot be converted back to distinct
        /// enum items. However you can call GetEnum
        /// to convert individual value used in the ValueNameRange
        /// </summary>
        public override void SetValueNamePairs(ICollection<KeyValuePair<int, string>> valueNamePairs)
        {
            // Unlike the pair-based constructor, the caller's pairs go to the base unchanged,
            // while the typed set gets the CLR values matched under the strategy stored at
            // construction.
            ModelFrameworkGuard.ArgumentNotNull(valueNamePairs, "valueNamePairs");
            
            this.SetValueNamePairs(valueNamePairs, GetMatchingSystemEnumValues(valueNamePairs, this._conversionStrategy));
        }

        #region overrides for generic specialisation

        public override bool Equals(object obj)
        {
            IEnumValueRange<TClrEnum> otherTyped = obj as IEnumValueRange<TClrEnum>;
            if (otherTyped != null)
            {
                return this.Equals(otherTyped);
            }
            return base.Equals(otherTyped);
        }

        /// <summary>
        /// Sums each item's hash modulo 1024, so the result depends only on the set's contents, in
        /// line with Equals comparing by membership. Within the int range, enum values 1 and 2 give
        /// 3.
        /// </summary>
        public override int GetHashCode()
        {
            return _systemEnumsInRange.Aggregate(0, (h, i) => { return h += i.GetHashCode() % 1024; }, h => { return h; });
        }

        /// <summary>
        /// Membership is checked against the base names, but the conversion resolves the name
        /// against the CLR enum, so a name present in the pairs but not declared on TClrEnum can
        /// still fail during conversion.
        /// </summary>
        public TClrEnum GetEnum(string name)
        {
            ModelFrameworkGuard.ArgumentNotNull(name, "name");

            if (!base.Contains(name))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                          "The given key '{0} does not belong to this EnumValueRange.'",
                                                          name));
            }

            return ModelFrameworkEnumConversion<TClrEnum>.StringToEnum(name);
        }

        /// <summary>
        /// Uses only the typed set, so it can differ from the inherited int lookup after the
        /// pair-based SetValueNamePairs has kept unmatched pairs in the base.
        /// </summary>
        public bool Contains(TClrEnum value)
        {
            return this._systemEnumsInRange.Contains(value);
        }

        /// <summary>
        /// Converts a name, int or enum value into TClrEnum, as the enum array range does for
        /// arrays.
        /// </summary>
        object IClrEnumConversion.ToClrEnumType(object value)
        {
            // Null passes through as null rather than a default enum value.
            if (value == null)
            {
                return null;
            }
            var valAsString = value as string;
            if (valAsString != null)
            {
                return ModelFrameworkEnumConversion<TClrEnum>.StringToEnum(valAsString);
            }
            // Relies on unboxing, which the runtime allows between a boxed int and an enum whose
            // underlying type is int.
            if (value is int || value is TClrEnum)
            {
                return (TClrEnum)value;
            }
            throw new NotSupportedException(string.Format(InvariantCulture, "don't know how to convert values of type '{0}'", value.GetType().Name));
        }

        /// <summary>
        /// Requires the other range to be typed with the same enum and compares typed sets only;
        /// the untyped pairs are ignored.
        /// </summary>
        public override bool ContainsRange(IValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange");
            ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IEnumValueRange<TClrEnum>), "otherRange");

            if (otherRange.IsNullInRange &&
                !this.IsNullInRange)
            {
                return false;
            }
            IEnumValueRange<TClrEnum> other = (IEnumValueRange<TClrEnum>)otherRange;
            foreach (var value in other.ItemsInRange)
            {
                if (!this.Contains(value))
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Checks the typed set first. On an ordered range the number is snapped using the base
        /// pairs and converted back with Enum.ToObject; on an unordered range a missing value
        /// cannot be forced.
        /// </summary>
        public bool TryForceToRange(ref TClrEnum value, out bool valueChanged)
        {
            if (this.Contains(value))
            {
                valueChanged = false;
                return true;
            }
            
            if (this.IsOrdered)
            {
                var intValue = Convert.ToInt32(value, NumberFormatInfo.InvariantInfo);
                if (this.TryForceOrderedEnumToRange(ref intValue, out valueChanged))
                {
                    value = (TClrEnum)Enum.ToObject(typeof(TClrEnum), intValue);
                    return true;
                }
                return false;
            }
            valueChanged = true;
            return false;
        }


        public bool IsEmpty()
        {
            return !this._systemEnumsInRange.Any();
        }

        public int ItemsInRangeCount
        {
            get { return this._systemEnumsInRange.Count; }
        }

        /// <summary>
        /// A null or empty other returns this same instance. Otherwise the result lists the other's
        /// items first and then this range's missing ones, allows null if either side does, and is
        /// ordered only if both are. List.Contains makes the merge quadratic in size.
        /// </summary>
        public IEnumValueRange<TClrEnum> Unify(IEnumValueRange<TClrEnum> other)
        {
            if (other == null || other.IsEmpty())
            {
                return this;
            }
            var unified = new List<TClrEnum>();
            foreach (var value in other.ItemsInRange)
            { unified.Add(value); }
            foreach (var value in this.ItemsInRange)
            {
                if (!unified.Contains(value))
                {
                    unified.Add(value);
                }
            }
            return new EnumValueRange<TClrEnum>(unified, other.IsNullInRange || this.IsNullInRange,
                                                other.IsOrdered && this.IsOrdered);            
        }

        /// <summary>
        /// Keeps this range's items that the other contains; null and ordering survive only when
        /// both ranges have them.
        /// </summary>
        public IEnumValueRange<TClrEnum> Intersect(IEnumValueRange<TClrEnum> other)
        {
            ModelFrameworkGuard.ArgumentNotNull(other, "other");
            
            var intersected = new List<TClrEnum>();
            foreach (var value in this.ItemsInRange)
            {
                if (other.Contains(value))
                {
                    intersected.Add(value);
                }
            }
            bool isNullInRange = this.IsNullInRange && other.IsNullInRange;
            bool isOrdered = this.IsOrdered && other.IsOrdered;

            return new EnumValueRange<TClrEnum>(intersected, isNullInRange, isOrdered);
        }

        public bool IsIntersectionEmpty(IEnumValueRange<TClrEnum> other)
        {
            ModelFrameworkGuard.ArgumentNotNull(other, "other");
            // A range intersected with itself is empty only when it has no items, so the scan is
            // skipped.
            if (object.ReferenceEquals(this, other))
            {
                return this.IsEmpty();
            }
            foreach (var value in this.ItemsInRange)
            {
                if (other.Contains(value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Unordered ranges always return false with the default value. The set is walked from the
        /// top down, so the first smaller item is the nearest, e.g. items {1,5,10} and value 7 give
        /// 5; the probe value need not be in the range.
        /// </summary>
        public bool TryGetLowerValue(TClrEnum value, out TClrEnum nextLowerValue)
        {
            nextLowerValue = default(TClrEnum);
            if (this.IsOrdered)
            {
                var intValue = Convert.ToInt32(value, NumberFormatInfo.InvariantInfo);
                foreach (var c in this._systemEnumsInRange.Reverse())
                {
                    var intC = Convert.ToInt32(c, NumberFormatInfo.InvariantInfo);
                    if (intC < intValue)
                    {
                        nextLowerValue = c;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The mirror of TryGetLowerValue: an ascending walk returns the first larger item, e.g.
        /// items {1,5,10} and value 7 give 10.
        /// </summary>
        public bool TryGetHigherValue(TClrEnum value, out TClrEnum nextHigherValue)
        {
            nextHigherValue = default(TClrEnum);
            if (this.IsOrdered)
            {
                var intValue = Convert.ToInt32(value, NumberFormatInfo.InvariantInfo);
                foreach (var c in this._systemEnumsInRange)
                {
                    var intC = Convert.ToInt32(c, NumberFormatInfo.InvariantInfo);
                    if (intC > intValue)
                    {
                        nextHigherValue = c;
                        return true;
                    }
                }
            }
            return false;
        }

        public static IEnumValueRange<TClrEnum> FullRange { get { return _fullRangeHolder; } }
        public static IEnumValueRange<TClrEnum> FullRangeWithNullInRange { get { return _fullRangeWithNullInRangeHolder; } }

        #endregion overrides for generic specialisation

        #region helpers
       
        /// <summary>
        /// Trys to convert the numeric values and symbolic names from the ValueNamePairs in the EnumValueRange to the given system enum. The way the Conversion must match depends on the EnumConversionStrategy. Unmatched values are ignored if IgnoreUnmatchedSourceItems is set.
        /// </summary>
        /// <param name="valueNamePairs">The set of numeric values and symbolic names the gid enumeration will be initailized from. <see cref="SetValueNamePairs"/>
        /// </param>
        /// <param name="strategy">See <see cref="EnumConversionStrategy"/></param>
        /// <returns>A list containing the system enum values that match the EnumValueRange.</returns>
        public static IEnumerable<TClrEnum> GetMatchingSystemEnumValues(ICollection<KeyValuePair<int, string>> valueNamePairs, 
                                                                           EnumConversionStrategy strategy)
        {
            ModelFrameworkGuard.ArgumentNotNull(valueNamePairs, "valueNamePairs");
            // Masking with MatchByNameAndValue selects the case; a strategy with neither matching
            // flag reaches the default branch and throws NotSupportedException.
            bool ignoreUnmatched = (strategy & EnumConversionStrategy.IgnoreUnmatchedSourceItems) != 0;
            var matched = new List<TClrEnum>(valueNamePairs.Count);
            switch (strategy & EnumConversionStrategy.MatchByNameAndValue)
            {
                case EnumConversionStrategy.MatchByValue:
                    foreach (var valueNamePair in valueNamePairs)
                    {
                        // Enum.ToObject accepts any number, so declaration is checked separately;
                        // undeclared numbers throw unless IgnoreUnmatchedSourceItems is set.
                        TClrEnum value = (TClrEnum)Enum.ToObject(typeof(TClrEnum), valueNamePair.Key);
                        if (ModelFrameworkEnumConversion<TClrEnum>.ValueIsDeclared(value))
                        {
                            matched.Add(value);
                        }
                        else
                        {
                            if (!ignoreUnmatched)
                            {
                                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                                                                            "numeric value '{0}' cannot be found in the CLR enum declaration of '{1}'",
                                                                            valueNamePair.Key, typeof(TClrEnum).Name));
                            }
                        }
                    }
                    break;
                case EnumConversionStrategy.MatchByName:
                case EnumConversionStrategy.MatchByNameAndValue:
                    // Names are matched first; when the value flag is also present, a matched name
                    // whose number differs from the CLR declaration always throws, even with
                    // IgnoreUnmatchedSourceItems set, because that flag only covers unknown names.
                    bool matchValue = (strategy & EnumConversionStrategy.MatchByValue) != 0;
                    foreach (var valueNamePair in valueNamePairs)
                    {

                        TClrEnum enumVal;
                        if (ModelFrameworkEnumConversion<TClrEnum>.TryStringToEnum(valueNamePair.Value, out enumVal))
                        {
                            if (matchValue && valueNamePair.Key != enumVal.ToInt32(InvariantCulture))
                            {
                                throw new ArgumentException(
                                    String.Format(InvariantCulture,
                                                    "different numeric values for symbolic name '{0}' of CLR enum type '{1}' (received='{2}', expected='{3}')",
                                                    valueNamePair.Value, typeof(TClrEnum).Name,
                                                    valueNamePair.Key, enumVal.ToInt32(InvariantCulture)));
                            }
                            matched.Add(enumVal);
                        }
                        else
                        {
                            if (!ignoreUnmatched)
                            {
                                throw new ArgumentException(
                                    String.Format(CultureInfo.InvariantCulture, 
                                                    "symbolic name '{0}' is not defined in the CLR enum declaration of '{1}'",
                                                    valueNamePair.Value, typeof(TClrEnum).Name));
                            }
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException(String.Format(
                        CultureInfo.InvariantCulture, "unexpected matching strategy'{0}'", strategy));
            }
            return matched;
        }

        /// <summary>
        /// ToDictionary throws when two enum members share a numeric value, so aliased members
        /// cannot appear together in one range.
        /// </summary>
        static IDictionary<int, string> CreateIntStringDict(IEnumerable<TClrEnum> list)
        {
            ModelFrameworkGuard.ArgumentNotNull(list, "list");
            return list.ToDictionary(item => item.ToInt32(InvariantCulture), item => ModelFrameworkEnumConversion<TClrEnum>.EnumToString(item));
        }

        /// <summary>
        /// Equal when both hold the same typed items; null membership, ordering and the untyped
        /// pairs play no part. Because the counts must match, the one-way containment check is
        /// enough.
        /// </summary>
        public bool Equals(IEnumValueRange<TClrEnum> other)
        {   
            if ((object)this == other)
            {
                return true;
            }
            if (other == null)
            {
                return false;
            }

            if (this.ItemsInRangeCount != other.ItemsInRangeCount)
            {
                return false;
            }
            foreach (var value in this.ItemsInRange)
            {
                if (!other.Contains(value))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion helpers 

        /// <summary>
        /// Both arguments are checked before anything changes, and the base pairs are replaced
        /// before the typed set, so if the base rejects duplicates the typed set is left as it was.
        /// </summary>
        protected void SetValueNamePairs(ICollection<KeyValuePair<int, string>> untyped, IEnumerable<TClrEnum> typed)
        {
            ModelFrameworkGuard.ArgumentNotNull(typed, "typed");
            ModelFrameworkGuard.ArgumentNotNull(untyped, "untyped");

            base.SetValueNamePairs(untyped);
            this._systemEnumsInRange = new SortedSet<TClrEnum>(typed);
        }
    }

    
    /// <summary>
    /// Holds the item range applied to each element; the length and null rules come from
    /// ArrayValueRange.
    /// </summary>
    public class EnumArrayValueRange : ArrayValueRange, IEnumArrayValueRange
    {
        IEnumValueRange _itemRange;

        public EnumArrayValueRange(int minArrayLen, int maxArrayLen, IEnumValueRange itemRange)
            : this(minArrayLen, maxArrayLen, itemRange, false)
        {
            
        }

        public EnumArrayValueRange(int minArrayLen, int maxArrayLen, IEnumValueRange itemRange, bool isNullInRange)
            : base(minArrayLen, maxArrayLen, isNullInRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(itemRange, "itemRange");
            this._itemRange = itemRange;
        }

        protected EnumArrayValueRange()
        {
            // for derived classes 
        }

        public virtual IEnumValueRange ItemRange
        {
            get
            {
                return this._itemRange;
            }
            protected set
            {
                this._itemRange = value;
            }
        }

        // IArrayValueRange

        public IScalarValueRange ItemValueRange
        {
            get { return this.ItemRange; }
        }

        /// <summary>
        /// Tries an int list first, then a string list, casting the default item to the matching
        /// element type. A string list that cannot be forced falls through and ends with both
        /// change flags set.
        /// </summary>
        public bool TryForceToRange(ref object value, object itemDefaultValue, out bool arrayLengthChanged, out bool itemValueChanged)
        {
            var valueAsInt = value as IList<int>;
            if (valueAsInt != null)
            {
                if (this.TryForceToRange<int>(ref valueAsInt, this.ItemRange, (int)itemDefaultValue, out arrayLengthChanged, out itemValueChanged))
                {
                    value = valueAsInt;
                    return true;
                }
                return false;
            }
            var valueAsString = value as IList<string>;
            if (valueAsString != null && this.TryForceToRange<string>(ref valueAsString, this.ItemRange, (string)itemDefaultValue, out arrayLengthChanged, out itemValueChanged))
            {
                value = valueAsString;
                return true;
            }
            // Only a null array reaches this success path, and only when null is in range.
            if (value == null && Contains(value))
            {
                arrayLengthChanged = false;
                itemValueChanged = false;
                return true;
            }

            arrayLengthChanged = true;
            itemValueChanged = true;
            return false;
        }

        /// <summary>
        /// Arrays of any other element type, including enum arrays, are not in range.
        /// </summary>
        public bool Contains(object value)
        {
            if (value == null)
            {
                return this.IsNullInRange;
            }
            var valueAsInt = value as IList<int>;
            if (valueAsInt != null)
            {
                return this.Contains<int>(ItemRange, valueAsInt);
            }
            var valueAsString = value as IList<string>;
            if (valueAsString != null)
            {
                return this.Contains<string>(ItemRange, valueAsString);
            }
            return false;
        }

        /// <summary>
        /// The other range must be an array range; the comparison is done by the base helper using
        /// this range's item range.
        /// </summary>
        public bool ContainsRange(IValueRange otherRange)
        {
            ModelFrameworkGuard.ArgumentNotNull(otherRange, "otherRange"); 
            ModelFrameworkGuard.TypeIsAssignableFromType(otherRange.GetType(), typeof(IArrayValueRange), "otherRange");
            return this.ContainsRange(this.ItemValueRange, (IArrayValueRange)otherRange);
        }


        // additional methods
        public virtual IEnumArrayValueRange<TClrEnum> ToClrEnumArrayValueRange<TClrEnum>(EnumConversionStrategy options) 
                                                                           where TClrEnum : struct, IConvertible
        {
            // Keeps the length bounds and null flag and converts only the item range, so item
            // matching follows the given strategy.
            return new EnumArrayValueRange<TClrEnum>(this.MinArrayLength, this.MaxArrayLength, 
                                                     this.ItemRange.ToClrEnumRange<TClrEnum>(options), this.IsNullInRange);
        }
    }

    // ARRAY RANGES

    public class ScalarContinuousArrayValueRange<TValue> : ArrayValueRange<TValue>, IScalarContinuousArrayValueRange<TValue>
        where TValue : struct, IComparable<TValue>
    {
        
        
        // properties
        public virtual IScalarContinuousValueRange<TValue> ItemRange
        {
            // A typed view over the base item range; the setter below stores through the same base
            // property, so both always refer to one object.
            get
            {
                return (IScalarContinuousValueRange<TValue>)this.ItemValueRange;
            }
            protected set
            {
                this.ItemValueRange = value;
            }
        }

        // construction
        public ScalarContinuousArrayValueRange(int minArrayLen, int maxArrayLen, IScalarContinuousValueRange<TValue> itemRange)
            : this(minArrayLen, maxArrayLen, itemRange, false)
        { }

        /// <summary>
        /// Item range, lengths and null membership are all kept by the base; this class only adds
        /// the typed ItemRange view.
        /// </summary>
        public ScalarContinuousArrayValueRange(int minArrayLen, int maxArrayLen, IScalarContinuousValueRange<TValue> itemRange, bool isNullInRange)
            : base(minArrayLen, maxArrayLen, itemRange, isNullInRange)
        { }
        
        protected ScalarContinuousArrayValueRange()
        { }
    }
}
