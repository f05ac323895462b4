using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.Core;
using Norlebex.ModelFramework.Services;


namespace Norlebex.PhonemeTest.Domain
{
    [ModelNode]
    public class PhonemeInfo : EntityBase, IModelNode, IPhonemeInfo, IXmlSerializable, ICloneable
    {
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __phonemeTypePropertyName = "PhonemeType";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __levelInfoPropertyName = "LevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __levelSplOffsetPropertyName = "LevelSplOffset";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __loudLevelInfoPropertyName = "LoudLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __moderateLevelInfoPropertyName = "ModerateLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __softLevelInfoPropertyName = "SoftLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __isFixedLevelPropertyName = "IsFixedLevel";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __expectedThresholdUnaidedMildLevelInfoPropertyName = "ExpectedThresholdUnaidedMildLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __expectedThresholdUnaidedModerateLevelInfoPropertyName = "ExpectedThresholdUnaidedModerateLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __expectedThresholdUnaidedSevereLevelInfoPropertyName = "ExpectedThresholdUnaidedSevereLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __expectedThresholdAidedMildLevelInfoPropertyName = "ExpectedThresholdAidedMildLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __expectedThresholdAidedModerateLevelInfoPropertyName = "ExpectedThresholdAidedModerateLevelInfo";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __expectedThresholdAidedSevereLevelInfoPropertyName = "ExpectedThresholdAidedSevereLevelInfo";

        [ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
        private PhonemeType _phonemeType;

        [ModelNodeProperty(Id = 1)]
        private IScalarContinuousValueInfo<int> _levelInfo;

        [ModelNodeProperty(Id = 2)]
        private int _levelSplOffset;

        [ModelNodeProperty(Id = 3)]
        private IScalarContinuousValueInfo<int> _loudLevelInfo;

        [ModelNodeProperty(Id = 4)]
        private IScalarContinuousValueInfo<int> _moderateLevelInfo;

        [ModelNodeProperty(Id = 5)]
        private IScalarContinuousValueInfo<int> _softLevelInfo;

        [ModelNodeProperty(Id = 6)]
        private bool _isFixedLevel;

        [ModelNodeProperty(Id = 7)]
        private IScalarContinuousValueInfo<int> _expectedThresholdUnaidedMildLevelInfo;

        [ModelNodeProperty(Id = 8)]
        private IScalarContinuousValueInfo<int> _expectedThresholdUnaidedModerateLevelInfo;

        [ModelNodeProperty(Id = 9)]
        private IScalarContinuousValueInfo<int> _expectedThresholdUnaidedSevereLevelInfo;

        [ModelNodeProperty(Id = 10)]
        private IScalarContinuousValueInfo<int> _expectedThresholdAidedMildLevelInfo;

        [ModelNodeProperty(Id = 11)]
        private IScalarContinuousValueInfo<int> _expectedThresholdAidedModerateLevelInfo;

        [ModelNodeProperty(Id = 12)]
        private IScalarContinuousValueInfo<int> _expectedThresholdAidedSevereLevelInfo;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key { get { return global::Norlebex.ModelFramework.Services.Key.Empty; } }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__phonemeTypePropertyName, 0, PropertyType.Enum, _phonemeType);
            yield return new NamedProperty(__levelInfoPropertyName, 1, PropertyType.Node, _levelInfo);
            yield return new NamedProperty(__levelSplOffsetPropertyName, 2, PropertyType.Int, _levelSplOffset);
            yield return new NamedProperty(__loudLevelInfoPropertyName, 3, PropertyType.Node, _loudLevelInfo);
            yield return new NamedProperty(__moderateLevelInfoPropertyName, 4, PropertyType.Node, _moderateLevelInfo);
            yield return new NamedProperty(__softLevelInfoPropertyName, 5, PropertyType.Node, _softLevelInfo);
            yield return new NamedProperty(__isFixedLevelPropertyName, 6, PropertyType.Bool, _isFixedLevel);
            yield return new NamedProperty(__expectedThresholdUnaidedMildLevelInfoPropertyName, 7, PropertyType.Node, _expectedThresholdUnaidedMildLevelInfo);
            yield return new NamedProperty(__expectedThresholdUnaidedModerateLevelInfoPropertyName, 8, PropertyType.Node, _expectedThresholdUnaidedModerateLevelInfo);
            yield return new NamedProperty(__expectedThresholdUnaidedSevereLevelInfoPropertyName, 9, PropertyType.Node, _expectedThresholdUnaidedSevereLevelInfo);
            yield return new NamedProperty(__expectedThresholdAidedMildLevelInfoPropertyName, 10, PropertyType.Node, _expectedThresholdAidedMildLevelInfo);
            yield return new NamedProperty(__expectedThresholdAidedModerateLevelInfoPropertyName, 11, PropertyType.Node, _expectedThresholdAidedModerateLevelInfo);
            yield return new NamedProperty(__expectedThresholdAidedSevereLevelInfoPropertyName, 12, PropertyType.Node, _expectedThresholdAidedSevereLevelInfo);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
            {
                throw new ArgumentException("Property id is missing.", "namedProperty");
            }
            switch (namedProperty.Id.Value)
            {
                case 0: _phonemeType = ValueExtractor.GetValue<PhonemeType>(namedProperty); break;
                case 1: _levelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 2: _levelSplOffset = ValueExtractor.GetValue<int>(namedProperty); break;
                case 3: _loudLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 4: _moderateLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 5: _softLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 6: _isFixedLevel = ValueExtractor.GetValue<bool>(namedProperty); break;
                case 7: _expectedThresholdUnaidedMildLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 8: _expectedThresholdUnaidedModerateLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 9: _expectedThresholdUnaidedSevereLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 10: _expectedThresholdAidedMildLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 11: _expectedThresholdAidedModerateLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                case 12: _expectedThresholdAidedSevereLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty); break;
                default: throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }
            switch (propertyId.Value)
            {
                case 1: return CreateLevelInfo(key);
                case 3: return CreateLoudLevelInfo(key);
                case 4: return CreateModerateLevelInfo(key);
                case 5: return CreateSoftLevelInfo(key);
                case 7: return CreateExpectedThresholdUnaidedMildLevelInfo(key);
                case 8: return CreateExpectedThresholdUnaidedModerateLevelInfo(key);
                case 9: return CreateExpectedThresholdUnaidedSevereLevelInfo(key);
                case 10: return CreateExpectedThresholdAidedMildLevelInfo(key);
                case 11: return CreateExpectedThresholdAidedModerateLevelInfo(key);
                case 12: return CreateExpectedThresholdAidedSevereLevelInfo(key);
                default: throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        public override void ReadXml(XmlReader r)
        {
            r.ReadEnumProperty(__phonemeTypePropertyName, ref _phonemeType);
            r.ReadValueInfoProperty(__levelInfoPropertyName, ref _levelInfo);
            r.ReadPrimitiveValueProperty(__levelSplOffsetPropertyName, ref _levelSplOffset);
            r.ReadValueInfoProperty(__loudLevelInfoPropertyName, ref _loudLevelInfo);
            r.ReadValueInfoProperty(__moderateLevelInfoPropertyName, ref _moderateLevelInfo);
            r.ReadValueInfoProperty(__softLevelInfoPropertyName, ref _softLevelInfo);
            r.ReadPrimitiveValueProperty(__isFixedLevelPropertyName, ref _isFixedLevel);
            r.ReadValueInfoProperty(__expectedThresholdUnaidedMildLevelInfoPropertyName, ref _expectedThresholdUnaidedMildLevelInfo);
            r.ReadValueInfoProperty(__expectedThresholdUnaidedModerateLevelInfoPropertyName, ref _expectedThresholdUnaidedModerateLevelInfo);
            r.ReadValueInfoProperty(__expectedThresholdUnaidedSevereLevelInfoPropertyName, ref _expectedThresholdUnaidedSevereLevelInfo);
            r.ReadValueInfoProperty(__expectedThresholdAidedMildLevelInfoPropertyName, ref _expectedThresholdAidedMildLevelInfo);
            r.ReadValueInfoProperty(__expectedThresholdAidedModerateLevelInfoPropertyName, ref _expectedThresholdAidedModerateLevelInfo);
            r.ReadValueInfoProperty(__expectedThresholdAidedSevereLevelInfoPropertyName, ref _expectedThresholdAidedSevereLevelInfo);
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WriteEnumProperty(__phonemeTypePropertyName, _phonemeType);
            w.WriteValueInfoProperty(__levelInfoPropertyName, _levelInfo);
            w.WritePrimitiveValueProperty(__levelSplOffsetPropertyName, _levelSplOffset);
            w.WriteValueInfoProperty(__loudLevelInfoPropertyName, _loudLevelInfo);
            w.WriteValueInfoProperty(__moderateLevelInfoPropertyName, _moderateLevelInfo);
            w.WriteValueInfoProperty(__softLevelInfoPropertyName, _softLevelInfo);
            w.WritePrimitiveValueProperty(__isFixedLevelPropertyName, _isFixedLevel);
            w.WriteValueInfoProperty(__expectedThresholdUnaidedMildLevelInfoPropertyName, _expectedThresholdUnaidedMildLevelInfo);
            w.WriteValueInfoProperty(__expectedThresholdUnaidedModerateLevelInfoPropertyName, _expectedThresholdUnaidedModerateLevelInfo);
            w.WriteValueInfoProperty(__expectedThresholdUnaidedSevereLevelInfoPropertyName, _expectedThresholdUnaidedSevereLevelInfo);
            w.WriteValueInfoProperty(__expectedThresholdAidedMildLevelInfoPropertyName, _expectedThresholdAidedMildLevelInfo);
            w.WriteValueInfoProperty(__expectedThresholdAidedModerateLevelInfoPropertyName, _expectedThresholdAidedModerateLevelInfo);
            w.WriteValueInfoProperty(__expectedThresholdAidedSevereLevelInfoPropertyName, _expectedThresholdAidedSevereLevelInfo);
        }

        public PhonemeInfo()
        {
            LevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __levelInfoPropertyName);
            SoftLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __softLevelInfoPropertyName);
            ModerateLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __moderateLevelInfoPropertyName);
            LoudLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __loudLevelInfoPropertyName);
            ExpectedThresholdUnaidedMildLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __expectedThresholdUnaidedMildLevelInfoPropertyName);
            ExpectedThresholdUnaidedModerateLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __expectedThresholdUnaidedModerateLevelInfoPropertyName);
            ExpectedThresholdUnaidedSevereLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __expectedThresholdUnaidedSevereLevelInfoPropertyName);
            ExpectedThresholdAidedMildLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __expectedThresholdAidedMildLevelInfoPropertyName);
            ExpectedThresholdAidedModerateLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __expectedThresholdAidedModerateLevelInfoPropertyName);
            ExpectedThresholdAidedSevereLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(this, __expectedThresholdAidedSevereLevelInfoPropertyName);
        }

        public PhonemeInfo(PhonemeType phonemeType, IScalarContinuousValueInfo<int> levelInfo, int levelSplOffset, IScalarContinuousValueInfo<int> loudLevelInfo, IScalarContinuousValueInfo<int> moderateLevelInfo, IScalarContinuousValueInfo<int> softLevelInfo, bool isFixedLevel, IScalarContinuousValueInfo<int> expectedThresholdUnaidedMildLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdUnaidedModerateLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdUnaidedSevereLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdAidedMildLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdAidedModerateLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdAidedSevereLevelInfo)
            : this()
        {
            _phonemeType = phonemeType;
            _levelInfo = levelInfo;
            _levelSplOffset = levelSplOffset;
            _loudLevelInfo = loudLevelInfo;
            _moderateLevelInfo = moderateLevelInfo;
            _softLevelInfo = softLevelInfo;
            _isFixedLevel = isFixedLevel;
            _expectedThresholdUnaidedMildLevelInfo = expectedThresholdUnaidedMildLevelInfo;
            _expectedThresholdUnaidedModerateLevelInfo = expectedThresholdUnaidedModerateLevelInfo;
            _expectedThresholdUnaidedSevereLevelInfo = expectedThresholdUnaidedSevereLevelInfo;
            _expectedThresholdAidedMildLevelInfo = expectedThresholdAidedMildLevelInfo;
            _expectedThresholdAidedModerateLevelInfo = expectedThresholdAidedModerateLevelInfo;
            _expectedThresholdAidedSevereLevelInfo = expectedThresholdAidedSevereLevelInfo;
        }

        public PhonemeType PhonemeType { get { return _phonemeType; } set { _phonemeType = value; } }

        public IScalarContinuousValueInfo<int> LevelInfo { get { return _levelInfo; } set { _levelInfo = value; } }

        public int LevelSplOffset { get { return _levelSplOffset; } set { _levelSplOffset = value; } }

        public IScalarContinuousValueInfo<int> LoudLevelInfo { get { return _loudLevelInfo; } set { _loudLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> ModerateLevelInfo { get { return _moderateLevelInfo; } set { _moderateLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> SoftLevelInfo { get { return _softLevelInfo; } set { _softLevelInfo = value; } }

        public bool IsFixedLevel { get { return _isFixedLevel; } set { _isFixedLevel = value; } }

        public IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedMildLevelInfo { get { return _expectedThresholdUnaidedMildLevelInfo; } set { _expectedThresholdUnaidedMildLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedModerateLevelInfo { get { return _expectedThresholdUnaidedModerateLevelInfo; } set { _expectedThresholdUnaidedModerateLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedSevereLevelInfo { get { return _expectedThresholdUnaidedSevereLevelInfo; } set { _expectedThresholdUnaidedSevereLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> ExpectedThresholdAidedMildLevelInfo { get { return _expectedThresholdAidedMildLevelInfo; } set { _expectedThresholdAidedMildLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> ExpectedThresholdAidedModerateLevelInfo { get { return _expectedThresholdAidedModerateLevelInfo; } set { _expectedThresholdAidedModerateLevelInfo = value; } }

        public IScalarContinuousValueInfo<int> ExpectedThresholdAidedSevereLevelInfo { get { return _expectedThresholdAidedSevereLevelInfo; } set { _expectedThresholdAidedSevereLevelInfo = value; } }

        public object Clone()
        {
            PhonemeInfo other = (PhonemeInfo)MemberwiseClone();
            other.LevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __levelInfoPropertyName);
            other.SoftLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __softLevelInfoPropertyName);
            other.ModerateLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __moderateLevelInfoPropertyName);
            other.LoudLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __loudLevelInfoPropertyName);
            other.ExpectedThresholdUnaidedMildLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __expectedThresholdUnaidedMildLevelInfoPropertyName);
            other.ExpectedThresholdUnaidedModerateLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __expectedThresholdUnaidedModerateLevelInfoPropertyName);
            other.ExpectedThresholdUnaidedSevereLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __expectedThresholdUnaidedSevereLevelInfoPropertyName);
            other.ExpectedThresholdAidedMildLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __expectedThresholdAidedMildLevelInfoPropertyName);
            other.ExpectedThresholdAidedModerateLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __expectedThresholdAidedModerateLevelInfoPropertyName);
            other.ExpectedThresholdAidedSevereLevelInfoWrapper = new ScalarContinuousValueInfoWrapper<PhonemeInfo>(other, __expectedThresholdAidedSevereLevelInfoPropertyName);
            return other;
        }

        private ScalarContinuousValueInfo<int> CreateLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateLoudLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateModerateLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateSoftLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateExpectedThresholdUnaidedMildLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateExpectedThresholdUnaidedModerateLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateExpectedThresholdUnaidedSevereLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateExpectedThresholdAidedMildLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateExpectedThresholdAidedModerateLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        private ScalarContinuousValueInfo<int> CreateExpectedThresholdAidedSevereLevelInfo(IKey key)
        {
            return new ScalarContinuousValueInfo<int>();
        }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> LevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> SoftLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ModerateLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> LoudLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ExpectedThresholdUnaidedMildLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ExpectedThresholdUnaidedModerateLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ExpectedThresholdUnaidedSevereLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ExpectedThresholdAidedMildLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ExpectedThresholdAidedModerateLevelInfoWrapper{ get; set; }

        public ScalarContinuousValueInfoWrapper<PhonemeInfo> ExpectedThresholdAidedSevereLevelInfoWrapper{ get; set; }
    }
}
