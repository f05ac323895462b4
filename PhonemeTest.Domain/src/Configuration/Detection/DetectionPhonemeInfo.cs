using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using System.CodeDom.Compiler;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
      [ModelNode]
    /// <summary>
    /// Configuration class for one phoneme in the detection test
    /// </summary>
    public class DetectionPhonemeInfo : EntityBase, IDetectionPhonemeInfo, IModelNode
    {
            public DetectionPhonemeInfo()
        {
            LevelInfoWrapper = new ScalarContinuousValueInfoWrapper<DetectionPhonemeInfo>(this, __levelInfoPropertyName);
        }

        public DetectionPhonemeInfo(PhonemeType phonemeType, IScalarContinuousValueInfo<int> levelInfo, int numberOfPresentations)
            : this()
        {
                _phonemeType = phonemeType;
                _levelInfo = levelInfo;
                _numberOfPresentations = numberOfPresentations;
        }


            [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
	private const string __phonemeTypePropertyName = "PhonemeType";
	[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
	private const string __numberOfPresentationsPropertyName = "NumberOfPresentations";
	[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
	private const string __levelInfoPropertyName = "LevelInfo";


	[ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
	private PhonemeType _phonemeType;
	[ModelNodeProperty(Id = 1)]
	private int _numberOfPresentations;
	[ModelNodeProperty(Id = 2)]
	private IScalarContinuousValueInfo < int> _levelInfo;


        /// <summary>
        /// Stimulus phoneme type
        /// </summary>
	public PhonemeType PhonemeType
	{
		get
		{
			return _phonemeType;
		}
		set
		{
			PropertyChanged.ChangeAndNotify(ref _phonemeType, value, this, __phonemeTypePropertyName);
		}
	}

        /// <summary>
        /// Hearing level of the phoneme as a value of the adaptation algorithm domain.
        /// </summary>
	public IScalarContinuousValueInfo<int> LevelInfo
	{
		get
		{
			return _levelInfo;
		}
		set
		{
			PropertyChanged.ChangeAndNotify(ref _levelInfo, value, this, __levelInfoPropertyName);
		}
	}

        /// <summary>
        /// Number of presentations of the phoneme
        /// </summary>
	public int NumberOfPresentations
	{
		get
		{
			return _numberOfPresentations;
		}
		set
		{
			PropertyChanged.ChangeAndNotify(ref _numberOfPresentations, value, this, __numberOfPresentationsPropertyName);
		}
	}

        public object Clone()
        {
            var c = (DetectionPhonemeInfo)MemberwiseClone();
            c.PropertyChanged = null;
            c.LevelInfoWrapper = new ScalarContinuousValueInfoWrapper<DetectionPhonemeInfo>(c, __levelInfoPropertyName);
            return c;
        }

		private ScalarContinuousValueInfo<int> CreateLevelInfo(IKey key)
	{
		return new ScalarContinuousValueInfo < int>();
	}
        // ReSharper disable EventNeverSubscribedTo.Global
        // ReSharper disable EventNeverSubscribedTo.Local
        /// <summary>
        /// Occurs when a new value is set to a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        // ReSharper restore EventNeverSubscribedTo.Local
        // ReSharper restore EventNeverSubscribedTo.Global

        public ScalarContinuousValueInfoWrapper<DetectionPhonemeInfo> LevelInfoWrapper { get; set; }

        #region IModelNode generated interface implementation

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get { return Norlebex.ModelFramework.Services.Key.Empty; }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__phonemeTypePropertyName, 0, PropertyType.Enum, _phonemeType);
            yield return new NamedProperty(__numberOfPresentationsPropertyName, 1, PropertyType.Int, _numberOfPresentations);
            yield return new NamedProperty(__levelInfoPropertyName, 2, PropertyType.Node, _levelInfo);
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
                        _phonemeType = ValueExtractor.GetValue<PhonemeType>(namedProperty);
                    break;
                case 1:
                        _numberOfPresentations = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 2:
                        _levelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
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
                case 2:
                    return CreateLevelInfo(key);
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
            r.ReadEnumProperty(__phonemeTypePropertyName, ref _phonemeType);
            r.ReadPrimitiveValueProperty(__numberOfPresentationsPropertyName, ref _numberOfPresentations);
            r.ReadValueInfoProperty(__levelInfoPropertyName, ref _levelInfo);
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WriteEnumProperty(__phonemeTypePropertyName, _phonemeType);
            w.WritePrimitiveValueProperty(__numberOfPresentationsPropertyName, _numberOfPresentations);
            w.WriteValueInfoProperty(__levelInfoPropertyName, _levelInfo);
        }
    }	// DetectionPhonemeInfo

}    // Norlebex.PhonemeTest.Domain.Configuration.Detection
