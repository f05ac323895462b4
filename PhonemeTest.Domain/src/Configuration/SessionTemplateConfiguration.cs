#pragma warning disable 1591

namespace Norlebex.PhonemeTest.Domain.Configuration
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using System.Xml;
	using Norlebex.Core;
	using Norlebex.PhonemeTest.Domain.Configuration.Detection;
	using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
	using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
	using Norlebex.PhonemeTest.Domain.Serialization.Model;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using Norlebex.ModelFramework.ModelInfo;
	using Norlebex.ModelFramework.Services.Control;
	using Norlebex.ModelFramework.Services;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using System.CodeDom.Compiler;

	[ModelNode]
	public class SessionTemplateConfiguration : EntityBase, ISessionTemplateConfiguration, IXmlSerializable, ICloneable, System.ComponentModel.INotifyPropertyChanged, IModelNode
	{
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __namePropertyName = "Name";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __detectionPropertyName = "Detection";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __distinctionPropertyName = "Distinction";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __recognitionPropertyName = "Recognition";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __recognitionShortPropertyName = "RecognitionShort";
		[ModelNodeProperty(Id = 0)]
		string _name;
		[ModelNodeProperty(Id = 1)]
		IDetectionConfiguration _detection;
		[ModelNodeProperty(Id = 2)]
		IDistinctionConfiguration _distinction;
		[ModelNodeProperty(Id = 3)]
		IRecognitionConfiguration _recognition;
		[ModelNodeProperty(Id = 4)]
		IRecognitionConfiguration _recognitionShort;

		/// <summary>
		///     Initializes a new instance of the <see cref="SessionTemplateConfiguration" /> class.
		/// </summary>
        internal SessionTemplateConfiguration(string name, IDetectionConfiguration detection)
        {
            Guard.ArgumentNotNull(name, nameof(name));
            Guard.ArgumentNotNull(detection, nameof(detection));
            _name = name;
            _detection = detection;
        }

        internal SessionTemplateConfiguration(string name, IDetectionConfiguration detection, IDistinctionConfiguration distinction,
            IRecognitionConfiguration recognition, IRecognitionConfiguration recognitionShort)
        {
            Guard.ArgumentNotNull(name, nameof(name));
            Guard.ArgumentNotNull(detection, nameof(detection));
            Guard.ArgumentNotNull(distinction, nameof(distinction));
            Guard.ArgumentNotNull(recognition, nameof(recognition));
            Guard.ArgumentNotNull(recognitionShort, nameof(recognitionShort));
            _name = name;
            _detection = detection;
            _distinction = distinction;
            _recognition = recognition;
            _recognitionShort = recognitionShort;
        }

		/// <summary>
		///     Session Name
		/// </summary>
		public string Name 
		{ 
			get { return _name;}
			set
			{
				_name = value;
				PropertyChanged.Notify(this, __namePropertyName);
			}
		}

		/// <summary>
		///     Detection Configuration
		/// </summary>
		public IDetectionConfiguration Detection 
		{ 
			get { return _detection;}
		}

		/// <summary>
		///     Distinction Configuration
		/// </summary>
		public IDistinctionConfiguration Distinction 
		{ 
			get { return _distinction;}
		}

		/// <summary>
		///     Recognition Configuration
		/// </summary>
		public IRecognitionConfiguration Recognition 
		{ 
			get { return _recognition;}
		}

		/// <summary>
		///     Recognition Configuration Short
		/// </summary>
		public IRecognitionConfiguration RecognitionShort 
		{ 
			get { return _recognitionShort;}
		}

		/// <summary>
		///     Creates a pure value copy of the current instance.
		/// </summary>
		/// <returns> A copy of the current instance. </returns>
		public object Clone()
		{
			var result = (SessionTemplateConfiguration)MemberwiseClone();
			result.PropertyChanged = null;
			result._detection = (IDetectionConfiguration)_detection.CloneOrNull();
			result._distinction = (IDistinctionConfiguration)_distinction.CloneOrNull();
			result._recognition = (IRecognitionConfiguration)_recognition.CloneOrNull();
			result._recognitionShort = (IRecognitionConfiguration)_recognitionShort.CloneOrNull();
			return result;
		}

		/// <summary>
		///     Creates the DetectionConfiguration child.
		/// </summary>
		/// <param name="key"> The key instance to create a child from. </param>
		/// <returns> The newly created child instance. </returns>
		DetectionConfiguration CreateDetection(IKey key)
		{
			return new DetectionConfiguration();
		}

		/// <summary>
		///     Creates the DistinctionConfiguration child.
		/// </summary>
		/// <param name="key"> The key instance to create a child from. </param>
		/// <returns> The newly created child instance. </returns>
		DistinctionConfiguration CreateDistinction(IKey key)
		{
			return new DistinctionConfiguration();
		}

		/// <summary>
		///     Creates the RecognitionConfiguration child.
		/// </summary>
		/// <param name="key"> The key instance to create a child from. </param>
		/// <returns> The newly created child instance. </returns>
		RecognitionConfiguration CreateRecognition(IKey key)
		{
			return new RecognitionConfiguration();
		}

		/// <summary>
		///     Creates the RecognitionConfiguration Short child.
		/// </summary>
		/// <param name="key"> The key instance to create a child from. </param>
		/// <returns> The newly created child instance. </returns>
		RecognitionConfiguration CreateRecognitionShort(IKey key)
		{
			return new RecognitionConfiguration();
		}

		/// <summary>
		///     Occurs when a property value changes.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public SessionTemplateConfiguration()
		{
		}

		public override void ReadXml(System.Xml.XmlReader r)
		{
			r.ReadStringProperty(__namePropertyName, ref _name);
			r.ReadObjectProperty(__detectionPropertyName, ref _detection, type => new DetectionConfiguration());
			r.ReadObjectProperty(__distinctionPropertyName, ref _distinction, type => new DistinctionConfiguration());
			r.ReadObjectProperty(__recognitionPropertyName, ref _recognition, type => new RecognitionConfiguration());
			try { r.ReadObjectProperty(__recognitionShortPropertyName, ref _recognitionShort, type => new RecognitionConfiguration()); }
			catch { _recognitionShort = null; }
		}

		public override void WriteXml(System.Xml.XmlWriter w)
		{
			w.WriteStringProperty(__namePropertyName, _name);
			w.WriteObjectProperty(__detectionPropertyName, _detection);
			w.WriteObjectProperty(__distinctionPropertyName, _distinction);
			w.WriteObjectProperty(__recognitionPropertyName, _recognition);
			w.WriteObjectProperty(__recognitionShortPropertyName, _recognitionShort);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__namePropertyName, 0, PropertyType.String, _name);
			yield return new NamedProperty(__detectionPropertyName, 1, PropertyType.Node, _detection);
			yield return new NamedProperty(__distinctionPropertyName, 2, PropertyType.Node, _distinction);
			yield return new NamedProperty(__recognitionPropertyName, 3, PropertyType.Node, _recognition);
			yield return new NamedProperty(__recognitionShortPropertyName, 4, PropertyType.Node, _recognitionShort);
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
					_name = ValueExtractor.GetValue<string>(namedProperty);
					return;
				case 1:
					_detection = ValueExtractor.GetNode<IDetectionConfiguration>(namedProperty);
					return;
				case 2:
					_distinction = ValueExtractor.GetNode<IDistinctionConfiguration>(namedProperty);
					return;
				case 3:
					_recognition = ValueExtractor.GetNode<IRecognitionConfiguration>(namedProperty);
					return;
				case 4:
					_recognitionShort = ValueExtractor.GetNode<IRecognitionConfiguration>(namedProperty);
					return;
				default:
					throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", new object[] { namedProperty.Id.Value, namedProperty.Name }));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = default(KeyCompatibility);
			if (!propertyId.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "propertyId");
			}
			switch (propertyId.Value)
			{
				case 1:
					return CreateDetection(key);
				case 2:
					return CreateDistinction(key);
				case 3:
					return CreateRecognition(key);
				case 4:
					return CreateRecognitionShort(key);
				default:
					throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", new object[] { propertyId.Value, propertyName }));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
	}
}

#pragma warning restore 1591
