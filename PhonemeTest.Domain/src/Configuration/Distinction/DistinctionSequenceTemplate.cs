#pragma warning disable 1591

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction {
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml;
	using System.Xml.Serialization;
	using Norlebex.Core;
	using Norlebex.ModelFramework.ModelInfo;
	using Norlebex.ModelFramework.Services;
	using Norlebex.ModelFramework.Services.Control;
	using Norlebex.PhonemeTest.Domain.Serialization.Model;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

	[ModelNode]
	public class DistinctionSequenceTemplate : EntityBase, IModelNode, IDistinctionSequenceTemplate, IXmlSerializable, INotifyPropertyChanged, ICloneable {
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] private const string __isStartSequencePropertyName = "IsStartSequence";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] private const string __carrierPhonemePropertyName = "CarrierPhoneme";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] private const string __testPhonemePropertyName = "TestPhoneme";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] private const string __trainingItemsTemplatePropertyName = "TrainingItemsTemplate";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] private const string __testItemsTemplatePropertyName = "TestItemsTemplate";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] private const string __startSequenceCriteriaPropertyName = "StartSequenceCriteria";

#pragma warning disable 0169

		[ModelNodeProperty(Id = 0)] private bool _isStartSequence;
		[ModelNodeProperty(Id = 1, TypeHint = PropertyTypeHint.CustomEnum)] private PhonemeType _carrierPhoneme;
		[ModelNodeProperty(Id = 2, TypeHint = PropertyTypeHint.CustomEnum)] private PhonemeType _testPhoneme;
		[ModelNodeProperty(Id = 3)] private IDistinctionItemsTemplate _trainingItemsTemplate;
		[ModelNodeProperty(Id = 4)] private IDistinctionItemsTemplate _testItemsTemplate;
		[ModelNodeProperty(Id = 5)] private IDistinctionStartSequenceCriteria _startSequenceCriteria;

#pragma warning restore 0169

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] public virtual IKey Key { get { return ModelFramework.Services.Key.Empty; } }

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector) {
			yield return new NamedProperty(__isStartSequencePropertyName, 0, PropertyType.Bool, _isStartSequence);
			yield return new NamedProperty(__carrierPhonemePropertyName, 1, PropertyType.Enum, _carrierPhoneme);
			yield return new NamedProperty(__testPhonemePropertyName, 2, PropertyType.Enum, _testPhoneme);
			yield return new NamedProperty(__trainingItemsTemplatePropertyName, 3, PropertyType.Node, _trainingItemsTemplate);
			yield return new NamedProperty(__testItemsTemplatePropertyName, 4, PropertyType.Node, _testItemsTemplate);
			yield return new NamedProperty(__startSequenceCriteriaPropertyName, 5, PropertyType.Node, _startSequenceCriteria);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] public virtual void SetProperty(INamedProperty namedProperty) {
			if (namedProperty.Id == null) throw new ArgumentException("Property id is missing.", "namedProperty");
			switch (namedProperty.Id.Value) {
				case 0:
					_isStartSequence = ValueExtractor.GetValue<bool>(namedProperty);
					break;
				case 1:
					_carrierPhoneme = ValueExtractor.GetValue<PhonemeType>(namedProperty);
					break;
				case 2:
					_testPhoneme = ValueExtractor.GetValue<PhonemeType>(namedProperty);
					break;
				case 3:
					_trainingItemsTemplate = ValueExtractor.GetNode<IDistinctionItemsTemplate>(namedProperty);
					break;
				case 4:
					_testItemsTemplate = ValueExtractor.GetNode<IDistinctionItemsTemplate>(namedProperty);
					break;
				case 5:
					_startSequenceCriteria = ValueExtractor.GetNode<IDistinctionStartSequenceCriteria>(namedProperty);
					break;
				default:
					throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility) {
			keyCompatibility = KeyCompatibility.Full;
			if (propertyId == null) throw new ArgumentException("Property id is missing.", "propertyId");
			switch (propertyId.Value) {
				case 3:
					return CreateTrainingItemsTemplate(key);
				case 4:
					return CreateTestItemsTemplate(key);
				case 5:
					return CreateStartSequenceCriteria(key);
				default:
					throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")] public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector) {
			return null;
		}

		internal DistinctionSequenceTemplate() {}

		public override void ReadXml(XmlReader r) {
			r.ReadPrimitiveValueProperty<bool>(__isStartSequencePropertyName, ref _isStartSequence);
			r.ReadEnumProperty<PhonemeType>(__carrierPhonemePropertyName, ref _carrierPhoneme);
			r.ReadEnumProperty<PhonemeType>(__testPhonemePropertyName, ref _testPhoneme);
			r.ReadObjectProperty(__trainingItemsTemplatePropertyName, ref _trainingItemsTemplate, type => new DistinctionItemsTemplate());
			r.ReadObjectProperty(__testItemsTemplatePropertyName, ref _testItemsTemplate, type => new DistinctionItemsTemplate());
			r.ReadObjectProperty(__startSequenceCriteriaPropertyName, ref _startSequenceCriteria, type => new DistinctionStartSequenceCriteria());
		}

		public override void WriteXml(XmlWriter w) {
			w.WritePrimitiveValueProperty(__isStartSequencePropertyName, _isStartSequence);
			w.WriteEnumProperty(__carrierPhonemePropertyName, _carrierPhoneme);
			w.WriteEnumProperty(__testPhonemePropertyName, _testPhoneme);
			w.WriteObjectProperty(__trainingItemsTemplatePropertyName, _trainingItemsTemplate);
			w.WriteObjectProperty(__testItemsTemplatePropertyName, _testItemsTemplate);
			w.WriteObjectProperty(__startSequenceCriteriaPropertyName, _startSequenceCriteria);
		}

		public bool IsStartSequence {
			get { return _isStartSequence; }
			set {
				PropertyChanged.ChangeAndNotify(ref _isStartSequence, value, this, __isStartSequencePropertyName);
			}
		}
		public PhonemeType CarrierPhoneme {
			get { return _carrierPhoneme; }
			set {
				PropertyChanged.ChangeAndNotify(ref _carrierPhoneme, value, this, __carrierPhonemePropertyName);
			}
		}
		public PhonemeType TestPhoneme {
			get { return _testPhoneme; }
			set {
				PropertyChanged.ChangeAndNotify(ref _testPhoneme, value, this, __testPhonemePropertyName);
			}
		}

		public IDistinctionItemsTemplate TrainingItemsTemplate {
			get { return _trainingItemsTemplate; }
		}
		public IDistinctionItemsTemplate TestItemsTemplate {
			get { return _testItemsTemplate; }
		}
		public IDistinctionStartSequenceCriteria StartSequenceCriteria {
			get { return _startSequenceCriteria; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public object Clone() {
			var clone = (DistinctionSequenceTemplate) MemberwiseClone();
			clone.PropertyChanged = null;
			clone._trainingItemsTemplate = (IDistinctionItemsTemplate) _trainingItemsTemplate.CloneOrNull();
			clone._testItemsTemplate = (IDistinctionItemsTemplate) _testItemsTemplate.CloneOrNull();
			clone._startSequenceCriteria = (IDistinctionStartSequenceCriteria) _startSequenceCriteria.CloneOrNull();
			return clone;
		}

		private DistinctionItemsTemplate CreateTrainingItemsTemplate(IKey key) {
			return new DistinctionItemsTemplate();
		}
		private DistinctionItemsTemplate CreateTestItemsTemplate(IKey key) {
			return new DistinctionItemsTemplate();
		}
		private DistinctionStartSequenceCriteria CreateStartSequenceCriteria(IKey key) {
			return new DistinctionStartSequenceCriteria();
		}
	}
}
