/*
 * Immutable key made of a value, its PropertyType and an optional display name that ToString
 * prefers.
 */
using System;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    public class Key : IKey
    {
        public Key(object value, PropertyType propertyType, string name)
        {
            // Only this constructor rejects a null value; the two-argument form accepts one.
            ModelFrameworkGuard.ArgumentNotNull(value, "value");
            Value = value;
            PropertyType = propertyType;
            Name = name;
        }
        public Key(object value, PropertyType propertyType)
        {
            Value = value;
            PropertyType = propertyType;
            Name = null;
        }
        public Key(IKey other)
        {
            ModelFrameworkGuard.ArgumentNotNull(other, "other");
            Value = other.Value;
            PropertyType = other.PropertyType;
            // The copy keeps the value and type but drops any name, so its ToString falls back to
            // Value.
            Name = null;
        }
        /// <summary>
        /// A string key names itself: Key("a") has Value "a", PropertyType.String and ToString "a".
        /// </summary>
        public Key(string value)
            : this(value, PropertyType.String, value)
        {}

        private Key()
        {
            Value = null;
            PropertyType = ModelInfo.PropertyType.None;
            Name = "None";
        }

        public object Value { get; private set; }

        public PropertyType PropertyType { get; private set; }

        public override string ToString()
        {
            if (String.IsNullOrEmpty(Name))
            {
                // A key without a name needs a non-null Value here.
                return Value.ToString();
            }
            return Name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Shared placeholder with null Value, PropertyType.None and the name "None", so its
        /// ToString returns "None" without touching Value.
        /// </summary>
        public static readonly Key Empty = new Key();
    }
}
