using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
   [ModelNode]
   public class DetectionSequenceTemplate : EntityBase, IDetectionSequenceTemplate, IModelNode
   {
      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      private const string __introPhonemesInternalPropertyName = "IntroPhonemesInternal";

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      private const string __phonemesInternalPropertyName = "PhonemesInternal";

      private ObservableCollection<IDetectionPhonemeInfo> _introPhonemes;
      private ObservableCollection<IDetectionPhonemeInfo> _phonemes;

      public DetectionSequenceTemplate(List<IDetectionPhonemeInfo> introPhonemeInfos,
         List<IDetectionPhonemeInfo> testPhonemeInfos)
      {
         _introPhonemes = new ObservableCollection<IDetectionPhonemeInfo>(introPhonemeInfos);
         _phonemes = new ObservableCollection<IDetectionPhonemeInfo>(testPhonemeInfos);
      }

      public ObservableCollection<IDetectionPhonemeInfo> IntroPhonemes => _introPhonemes;

      public ObservableCollection<IDetectionPhonemeInfo> Phonemes => _phonemes;

      public List<IDetectionPhonemeInfo> GetItems(PhonemeType phonemeType)
      {
         return Phonemes.Where(phonemeInfo => phonemeInfo.PhonemeType == phonemeType).ToList();
      }

      public List<IDetectionPhonemeInfo> GetIntroItems(PhonemeType phonemeType)
      {
         return IntroPhonemes.Where(phonemeInfo => phonemeInfo.PhonemeType == phonemeType).ToList();
      }

      public object Clone()
      {
         var clone = (DetectionSequenceTemplate) MemberwiseClone();
         if (clone._introPhonemes != null)
         {
            var cloneItems = new List<IDetectionPhonemeInfo>(clone._introPhonemes.Count);
            foreach (var item in clone._introPhonemes)
            {
               cloneItems.Add((IDetectionPhonemeInfo) item.CloneOrNull());
            }
            clone._introPhonemes = new ObservableCollection<IDetectionPhonemeInfo>(cloneItems);
         }
         if (clone._phonemes != null)
         {
            var cloneItems = new List<IDetectionPhonemeInfo>(clone._phonemes.Count);
            foreach (var item in clone._phonemes)
            {
               cloneItems.Add((IDetectionPhonemeInfo) item.CloneOrNull());
            }
            clone._phonemes = new ObservableCollection<IDetectionPhonemeInfo>(cloneItems);
         }

         return clone;
      }

      [ModelNodeProperty(Id = 0)]
      private IDetectionPhonemeInfo[] IntroPhonemesInternal
      {
         get
         {
            if (_introPhonemes == null)
            {
               return null;
            }
            return _introPhonemes.ToArray();
         }
         set
         {
            _introPhonemes = value != null ? new ObservableCollection<IDetectionPhonemeInfo>(value.ToList()) : null;
         }
      }

      private DetectionPhonemeInfo CreateIntroPhonemesInternalEntry(IKey key)
      {
         return new DetectionPhonemeInfo();
      }

      [ModelNodeProperty(Id = 1)]
      private IDetectionPhonemeInfo[] PhonemesInternal
      {
         get
         {
            if (_phonemes == null)
            {
               return null;
            }
            return _phonemes.ToArray();
         }
         set
         {
            _phonemes = value != null ? new ObservableCollection<IDetectionPhonemeInfo>(value.ToList()) : null;
         }
      }

      private DetectionPhonemeInfo CreatePhonemesInternalEntry(IKey key)
      {
         return new DetectionPhonemeInfo();
      }

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual IKey Key => ModelFramework.Services.Key.Empty;

      [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
      public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
      {
         yield return new NamedProperty(__introPhonemesInternalPropertyName, 0, PropertyType.NodeArray, IntroPhonemesInternal);
         yield return new NamedProperty(__phonemesInternalPropertyName, 1, PropertyType.NodeArray, PhonemesInternal);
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
               IntroPhonemesInternal = ValueExtractor.GetNodeArray<IDetectionPhonemeInfo>(namedProperty);
               break;
            case 1:
               PhonemesInternal = ValueExtractor.GetNodeArray<IDetectionPhonemeInfo>(namedProperty);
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
            case 0:
               return CreateIntroPhonemesInternalEntry(key);
            case 1:
               return CreatePhonemesInternalEntry(key);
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

      internal DetectionSequenceTemplate()
      {
      }

      public override void ReadXml(System.Xml.XmlReader r)
      {
         r.ReadCollectionProperty("IntroPhonemes", ref _introPhonemes, "IntroPhoneme", type => new DetectionPhonemeInfo());
         r.ReadCollectionProperty("Phonemes", ref _phonemes, "Phoneme", type => new DetectionPhonemeInfo());
      }

      public override void WriteXml(System.Xml.XmlWriter w)
      {
         w.WriteCollectionProperty("IntroPhonemes", _introPhonemes, "IntroPhoneme");
         w.WriteCollectionProperty("Phonemes", _phonemes, "Phoneme");
      }
   }
}
