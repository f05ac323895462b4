using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
   [ModelNode]
   public class DistinctionStartSequenceCriteria : EntityBase, IDistinctionStartSequenceCriteria, IModelNode
   {
      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      private const string __carrierPhonemePropertyName = "CarrierPhoneme";

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      private const string __testPhonemePropertyName = "TestPhoneme";

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      private const string __minCorrectPercentPropertyName = "MinCorrectPercent";

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      private const string __maxCorrectPercentPropertyName = "MaxCorrectPercent";

      [ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
      private PhonemeType _carrierPhoneme;

      [ModelNodeProperty(Id = 1, TypeHint = PropertyTypeHint.CustomEnum)]
      private PhonemeType _testPhoneme;

      [ModelNodeProperty(Id = 2)]
      private int _minCorrectPercent;

      [ModelNodeProperty(Id = 3)]
      private int _maxCorrectPercent;

      public DistinctionStartSequenceCriteria(IDistinctionSequence parent)
      {
         Guard.ArgumentNotNull(parent, "parent");
      }

      public PhonemeType CarrierPhoneme
      {
         get { return _carrierPhoneme; }
         set { PropertyChanged.ChangeAndNotify(ref _carrierPhoneme, value, this, __carrierPhonemePropertyName); }
      }

      public PhonemeType TestPhoneme
      {
         get { return _testPhoneme; }
         set { PropertyChanged.ChangeAndNotify(ref _testPhoneme, value, this, __testPhonemePropertyName); }
      }

      public int MinCorrectPercent
      {
         get { return _minCorrectPercent; }
         set { PropertyChanged.ChangeAndNotify(ref _minCorrectPercent, value, this, __minCorrectPercentPropertyName); }
      }

      public int MaxCorrectPercent
      {
         get { return _maxCorrectPercent; }
         set { PropertyChanged.ChangeAndNotify(ref _maxCorrectPercent, value, this, __maxCorrectPercentPropertyName); }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      public object Clone()
      {
         var clone = (DistinctionStartSequenceCriteria) MemberwiseClone();
         clone.PropertyChanged = null;
         return clone;
      }

      internal DistinctionStartSequenceCriteria()
      {
      }

      public override void ReadXml(System.Xml.XmlReader r)
      {
         r.ReadEnumProperty(__carrierPhonemePropertyName, ref _carrierPhoneme);
         r.ReadEnumProperty(__testPhonemePropertyName, ref _testPhoneme);
         r.ReadPrimitiveValueProperty(__minCorrectPercentPropertyName, ref _minCorrectPercent);
         r.ReadPrimitiveValueProperty(__maxCorrectPercentPropertyName, ref _maxCorrectPercent);
      }

      public override void WriteXml(System.Xml.XmlWriter w)
      {
         w.WriteEnumProperty(__carrierPhonemePropertyName, _carrierPhoneme);
         w.WriteEnumProperty(__testPhonemePropertyName, _testPhoneme);
         w.WritePrimitiveValueProperty(__minCorrectPercentPropertyName, _minCorrectPercent);
         w.WritePrimitiveValueProperty(__maxCorrectPercentPropertyName, _maxCorrectPercent);
      }

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual IKey Key => ModelFramework.Services.Key.Empty;

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
      {
         yield return new NamedProperty(__carrierPhonemePropertyName, 0, PropertyType.Enum, _carrierPhoneme);
         yield return new NamedProperty(__testPhonemePropertyName, 1, PropertyType.Enum, _testPhoneme);
         yield return new NamedProperty(__minCorrectPercentPropertyName, 2, PropertyType.Int, _minCorrectPercent);
         yield return new NamedProperty(__maxCorrectPercentPropertyName, 3, PropertyType.Int, _maxCorrectPercent);
      }

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual void SetProperty(INamedProperty namedProperty)
      {
         if (!namedProperty.Id.HasValue)
         {
            throw new ArgumentException("Property id is missing.", nameof(namedProperty));
         }
         switch (namedProperty.Id.Value)
         {
            case 0:
               _carrierPhoneme = ValueExtractor.GetValue<PhonemeType>(namedProperty);
               break;
            case 1:
               _testPhoneme = ValueExtractor.GetValue<PhonemeType>(namedProperty);
               break;
            case 2:
               _minCorrectPercent = ValueExtractor.GetValue<int>(namedProperty);
               break;
            case 3:
               _maxCorrectPercent = ValueExtractor.GetValue<int>(namedProperty);
               break;
            default:
               throw new ArgumentException(
                  Core.Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.",
                     namedProperty.Id.Value, namedProperty.Name));
         }
      }

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
      {
         keyCompatibility = KeyCompatibility.Full;

         if (!propertyId.HasValue)
         {
            throw new ArgumentException("Property id is missing.", nameof(propertyId));
         }
         switch (propertyId.Value)
         {
            default:
               throw new ArgumentException(
                  Core.Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.",
                     propertyId.Value, propertyName));
         }
      }

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
      {
         return null;
      }
   }
}
