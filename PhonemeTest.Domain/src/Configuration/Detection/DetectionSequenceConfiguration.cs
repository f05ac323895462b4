using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using System.CodeDom.Compiler;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
/// <summary>
	/// Configuration class for the Detection test with adaptive phoneme presentation levels
	/// </summary>
      [ModelNode]
    public class DetectionSequenceConfiguration : EntityBase, IDetectionSequenceConfiguration, IModelNode
    {
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
	private const string __randomizeSequencePropertyName = "RandomizeSequence";
	[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
	private const string __sequenceTemplatePropertyName = "SequenceTemplate";
	[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
	private const string __algorithmConfigurationPropertyName = "AlgorithmConfiguration";


	[ModelNodeProperty(Id = 0)]
	private bool _randomizeSequence;
	[ModelNodeProperty(Id = 1)]
	private IDetectionSequenceTemplate _sequenceTemplate;
	[ModelNodeProperty(Id = 2)]
	private IDetectionAlgorithmConfiguration _algorithmConfiguration;


        /// <summary>
        /// If true the sequence of the phonemes is randomized by adopting the <see cref="SequenceTemplate"/>
        /// </summary>
	public bool RandomizeSequence
	{
		get
		{
			return _randomizeSequence;
		}
		set
		{
			PropertyChanged.ChangeAndNotify(ref _randomizeSequence, value, this, __randomizeSequencePropertyName);
		}
	}

        /// <summary>
        /// Template with all phonemes and their number of presentations
        /// </summary>
	public IDetectionSequenceTemplate SequenceTemplate
	{
		get
		{
			return _sequenceTemplate;
		}
	}

        /// <summary>
        /// Configuration of the detection adaptation algorithm
        /// </summary>
	public IDetectionAlgorithmConfiguration AlgorithmConfiguration
	{
		get
		{
			return _algorithmConfiguration;
		}
	}

        public object Clone()
        {
            var c = (DetectionSequenceConfiguration)MemberwiseClone();
            c.PropertyChanged = null;
            c._sequenceTemplate = (IDetectionSequenceTemplate) c._sequenceTemplate.CloneOrNull();
            c._algorithmConfiguration = (IDetectionAlgorithmConfiguration) c._algorithmConfiguration.CloneOrNull();
            return c;
        }


		private DetectionSequenceTemplate CreateSequenceTemplate(IKey key)
	{
		return new DetectionSequenceTemplate();
	}

	private DetectionAlgorithmConfiguration CreateAlgorithmConfiguration(IKey key)
	{
		return new DetectionAlgorithmConfiguration();
	}
        // ReSharper disable EventNeverSubscribedTo.Global
        // ReSharper disable EventNeverSubscribedTo.Local

        /// <summary>
        /// Occurs when a new value is set to a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        // ReSharper restore EventNeverSubscribedTo.Local
        // ReSharper restore EventNeverSubscribedTo.Global

        #region IModelNode generated interface implementation

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get { return Norlebex.ModelFramework.Services.Key.Empty; }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__randomizeSequencePropertyName, 0, PropertyType.Bool, _randomizeSequence);
            yield return new NamedProperty(__sequenceTemplatePropertyName, 1, PropertyType.Node, _sequenceTemplate);
            yield return new NamedProperty(__algorithmConfigurationPropertyName, 2, PropertyType.Node, _algorithmConfiguration);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (!namedProperty.Id.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "namedProperty");
            }

            switch (namedProperty.Id.Value)
            {
                case 0:
                        _randomizeSequence = ValueExtractor.GetValue<bool>(namedProperty);
                    break;
                case 1:
                        _sequenceTemplate = ValueExtractor.GetNode<IDetectionSequenceTemplate>(namedProperty);
                    break;
                case 2:
                        _algorithmConfiguration = ValueExtractor.GetNode<IDetectionAlgorithmConfiguration>(namedProperty);
                    break;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (!propertyId.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }

            switch (propertyId.Value)
            {
                case 1:
                    return CreateSequenceTemplate(key);
                case 2:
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

        #endregion

        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__randomizeSequencePropertyName, ref _randomizeSequence);
            r.ReadObjectProperty<IDetectionSequenceTemplate>(__sequenceTemplatePropertyName, ref _sequenceTemplate, type => new DetectionSequenceTemplate());
            r.ReadObjectProperty<IDetectionAlgorithmConfiguration>(__algorithmConfigurationPropertyName, ref _algorithmConfiguration, type => new DetectionAlgorithmConfiguration());
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__randomizeSequencePropertyName, _randomizeSequence);
            w.WriteObjectProperty(__sequenceTemplatePropertyName, _sequenceTemplate);
            w.WriteObjectProperty(__algorithmConfigurationPropertyName, _algorithmConfiguration);
        }
    }	// DetectionSequenceConfiguration
}    // Norlebex.PhonemeTest.Domain.Configuration.Detection
