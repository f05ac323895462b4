/*
 * Holds a property type and value pair for use as a model hint. Both constructors set the type
 * through a validating setter, so an instance can never carry a node, node-array or quantized
 * type. ToString renders the pair as text.
 */
namespace Norlebex.ModelFramework.Services.Internal
{
  using System;
  using System.Globalization;
  using Norlebex.ModelFramework.ModelInfo;

  public class ModelHint : IModelHint
  {
    private PropertyType _propertyType;

    public ModelHint(PropertyType propertyType, object val)
    {
      this.PropertyType = propertyType;
      this.Value = val;
    }

    public ModelHint(IProperty property)
    {
      this.PropertyType = property.PropertyType;
      this.Value = property.Value;
    }

    public PropertyType PropertyType
    {
      get
      {
        return this._propertyType;
      }
      private set
      {
        // Validation runs before the field is assigned, so a rejected type throws
        // ArgumentException and leaves no half-built hint.
        ModelHint.AssertValidPropertyType(value);
        this._propertyType = value;
      }
    }

    public object Value { get; private set; }

    public override string ToString()
    {
      // A null value prints as "<null>", so ToString never fails on an empty hint.
      return string.Concat(
        this.PropertyType,
        ": ",
        Convert.ToString(this.Value ?? "<null>", CultureInfo.InvariantCulture));
    }

    public static void AssertValidPropertyType(PropertyType propertyType)
    {
      switch (propertyType)
      {
        case PropertyType.Node:
        case PropertyType.NodeArray:
          throw new ArgumentException(
            string.Format(CultureInfo.InvariantCulture, "PropertyType '{0}' is not supported in IModelHints.", propertyType));
      }

      // Quantized types are caught here rather than in the switch, because IsQuantized covers
      // every quantized type at once.
      if (propertyType.IsQuantized())
      {
        throw new ArgumentException(
          string.Format(CultureInfo.InvariantCulture, "PropertyType '{0}' is not supported in IModelHints.", propertyType));
      }
    }
  }
}
