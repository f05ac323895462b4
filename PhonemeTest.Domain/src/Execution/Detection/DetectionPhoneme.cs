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

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
	/// <summary>
	/// Details of phonemes detected in detection test
	/// </summary>
	[ModelNode]
	public class DetectionPhoneme : EntityBase, IDetectionPhoneme, INotifyPropertyChanged, IComparable<PhonemeType>, IModelNode
	{
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public DetectionPhoneme(PhonemeType phoneme)
		{
			_phonemeType = phoneme;
		}

		internal DetectionPhoneme()
		{
		}

        #region IDetectionPhoneme Members

		/// <summary>
		/// Type of phoneme
		/// </summary>
		public PhonemeType PhonemeType
		{
			get { return _phonemeType; }
        }

		#endregion
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Raised when a property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		#region IComparable<PhonemeType> Members

		public int CompareTo(PhonemeType other)
		{
			return string.Compare(_phonemeType.ToString(), other.ToString(), System.StringComparison.InvariantCulture);
		}

		#endregion
		#region IXmlSerializable Members

		public override void ReadXml(XmlReader r)
		{
			r.ReadEnumProperty(__phonemeTypePropertyName, ref _phonemeType);
		}

		public override void WriteXml(XmlWriter w)
		{
			w.WriteEnumProperty(__phonemeTypePropertyName, _phonemeType);
		}

		#endregion
		#region IModelNode Members

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__phonemeTypePropertyName, 0, PropertyType.Enum, _phonemeType);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (!namedProperty.Id.HasValue)
				throw new ArgumentException("Property id is missing.", "namedProperty");

			switch (namedProperty.Id.Value)
			{
				case 0:
					_phonemeType = ValueExtractor.GetValue<PhonemeType>(namedProperty);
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
				throw new ArgumentException("Property id is missing.", "propertyId");

			throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", new object[] { propertyId.Value, propertyName }));
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}

		#endregion
		#region Data Members
		#pragma warning disable 414

	    [ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
	    private PhonemeType _phonemeType;

        #region Identifiers

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __phonemeTypePropertyName = "PhonemeType";
        #endregion

		#pragma warning restore
		#endregion
	}
}
