using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    [ModelNode]
    public partial class RecognitionSequenceConfiguration : EntityBase, IModelNode, IRecognitionSequenceConfiguration, IXmlSerializable, ICloneable, INotifyPropertyChanged
    {
        private const string __randomizeSequencePropertyName = "RandomizeSequence";
        private const string __randomVolumeMinLevelPropertyName = "RandomVolumeMinLevel";
        private const string __randomVolumeMaxLevelPropertyName = "RandomVolumeMaxLevel";
        private const string __sequenceTemplatePropertyName = "SequenceTemplate";
        private const string __algorithmConfigurationPropertyName = "AlgorithmConfiguration";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key => ModelFramework.Services.Key.Empty;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__randomizeSequencePropertyName, 0, PropertyType.Bool, _randomizeSequence);
            yield return new NamedProperty(__randomVolumeMinLevelPropertyName, 1, PropertyType.Int, _randomVolumeMinLevel);
            yield return new NamedProperty(__randomVolumeMaxLevelPropertyName, 2, PropertyType.Int, _randomVolumeMaxLevel);
            yield return new NamedProperty(__sequenceTemplatePropertyName, 3, PropertyType.Node, _sequenceTemplate);
            yield return new NamedProperty(__algorithmConfigurationPropertyName, 4, PropertyType.Node, _algorithmConfiguration);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
                throw new ArgumentException("Property id is missing.", nameof(namedProperty));

            switch (namedProperty.Id.Value)
            {
                case 0:
                    _randomizeSequence = ValueExtractor.GetValue<bool>(namedProperty);
                    break;
                case 1:
                    _randomVolumeMinLevel = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 2:
                    _randomVolumeMaxLevel = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 3:
                    _sequenceTemplate = ValueExtractor.GetNode<IRecognitionSequenceTemplate>(namedProperty);
                    break;
                case 4:
                    _algorithmConfiguration = ValueExtractor.GetNode<IRecognitionAlgorithmConfiguration>(namedProperty);
                    break;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
                throw new ArgumentException("Property id is missing.", nameof(propertyId));

            switch (propertyId.Value)
            {
                case 3:
                    return CreateSequenceTemplate(key);
                case 4:
                    return CreateAlgorithmConfiguration(key);
                default:
                    throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__randomizeSequencePropertyName, ref _randomizeSequence);
            r.ReadPrimitiveValueProperty(__randomVolumeMinLevelPropertyName, ref _randomVolumeMinLevel);
            r.ReadPrimitiveValueProperty(__randomVolumeMaxLevelPropertyName, ref _randomVolumeMaxLevel);
            r.ReadObjectProperty(__sequenceTemplatePropertyName, ref _sequenceTemplate, type => new RecognitionSequenceTemplate());
            r.ReadObjectProperty(__algorithmConfigurationPropertyName, ref _algorithmConfiguration, type => new RecognitionAlgorithmConfiguration());
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__randomizeSequencePropertyName, _randomizeSequence);
            w.WritePrimitiveValueProperty(__randomVolumeMinLevelPropertyName, _randomVolumeMinLevel);
            w.WritePrimitiveValueProperty(__randomVolumeMaxLevelPropertyName, _randomVolumeMaxLevel);
            w.WriteObjectProperty(__sequenceTemplatePropertyName, _sequenceTemplate);
            w.WriteObjectProperty(__algorithmConfigurationPropertyName, _algorithmConfiguration);
        }
    }

    public partial class RecognitionSequenceConfiguration
    {
        [ModelNodeProperty(Id = 0)]
        private bool _randomizeSequence;

        [ModelNodeProperty(Id = 1)]
        private int _randomVolumeMinLevel;

        [ModelNodeProperty(Id = 2)]
        private int _randomVolumeMaxLevel;

        [ModelNodeProperty(Id = 3)]
        private IRecognitionSequenceTemplate _sequenceTemplate;

        [ModelNodeProperty(Id = 4)]
        private IRecognitionAlgorithmConfiguration _algorithmConfiguration;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool RandomizeSequence
        {
            get => _randomizeSequence;
            set => PropertyChanged.ChangeAndNotify(ref _randomizeSequence, value, this, __randomizeSequencePropertyName);
        }

        public int RandomVolumeMinLevel
        {
            get => _randomVolumeMinLevel;
            set => PropertyChanged.ChangeAndNotify(ref _randomVolumeMinLevel, value, this, __randomVolumeMinLevelPropertyName);
        }

        public int RandomVolumeMaxLevel
        {
            get => _randomVolumeMaxLevel;
            set => PropertyChanged.ChangeAndNotify(ref _randomVolumeMaxLevel, value, this, __randomVolumeMaxLevelPropertyName);
        }

        public IRecognitionSequenceTemplate SequenceTemplate
        {
            get => _sequenceTemplate;
        }

        public IRecognitionAlgorithmConfiguration AlgorithmConfiguration
        {
            get => _algorithmConfiguration;
        }

        public object Clone()
        {
            var other = (RecognitionSequenceConfiguration) MemberwiseClone();
            other.PropertyChanged = null;
            other._sequenceTemplate = (IRecognitionSequenceTemplate) _sequenceTemplate.CloneOrNull();
            other._algorithmConfiguration = (IRecognitionAlgorithmConfiguration) _algorithmConfiguration.CloneOrNull();
            return other;
        }

        private RecognitionSequenceTemplate CreateSequenceTemplate(IKey key)
        {
            return new RecognitionSequenceTemplate();
        }
        
        private RecognitionAlgorithmConfiguration CreateAlgorithmConfiguration(IKey key)
        {
            return new RecognitionAlgorithmConfiguration();
        }
    }
}
