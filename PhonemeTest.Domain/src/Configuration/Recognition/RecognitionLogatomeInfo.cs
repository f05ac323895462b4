using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition {
  #line hidden
  [ModelNode]
  public partial class RecognitionLogatomeInfo : EntityBase, IModelNode, IRecognitionLogatomeInfo {
    [ModelNodeProperty(Id=0, TypeHint=PropertyTypeHint.CustomEnum)]
    LogatomeType _logatomeType;
    [ModelNodeProperty(Id=1)]
    IScalarContinuousValueInfo<Int32> _levelInfo;
    [ModelNodeProperty(Id=2)]
    IScalarContinuousValueInfo<Int32> _offsetInfo;
    [ModelNodeProperty(Id=3, TypeHint=PropertyTypeHint.CustomEnum)]
    RecognitionItemType _itemType;
    [ModelNodeProperty(Id=4, TypeHint=PropertyTypeHint.CustomEnum)]
    RecognitionVolumeLevelType _volumeLevelType;
    [ModelNodeProperty(Id=5)]
    Int32 _numberOfPresentations;
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    virtual public IKey Key {
      get { return Norlebex.ModelFramework.Services.Key.Empty; }
    }
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    virtual public IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector) {
      yield return new NamedProperty(__logatomeTypePropertyName,  0, PropertyType.Enum,          _logatomeType);
      yield return new NamedProperty(__levelInfoPropertyName,     1, PropertyType.Node, _levelInfo);
      yield return new NamedProperty(__offsetInfoPropertyName,    2, PropertyType.Node, _offsetInfo);
      yield return new NamedProperty(__itemTypePropertyName,      3, PropertyType.Enum,          _itemType);
      yield return new NamedProperty(__volumeLevelTypePropertyName, 4, PropertyType.Enum,          _volumeLevelType);
      yield return new NamedProperty(__numberOfPresentationsPropertyName, 5, PropertyType.Int,       _numberOfPresentations);
    }
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    virtual public void SetProperty(INamedProperty namedProperty) {
      if (namedProperty.Id == null) throw new ArgumentException("Property id is missing.", "namedProperty");
      switch(namedProperty.Id.Value) {
        case 0: _logatomeType = ValueExtractor.GetValue<LogatomeType>(namedProperty); break;
        case 1: _levelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<Int32>>(namedProperty); break;
        case 2: _offsetInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<Int32>>(namedProperty); break;
        case 3: _itemType = ValueExtractor.GetValue<RecognitionItemType>(namedProperty); break;
        case 4: _volumeLevelType = ValueExtractor.GetValue<RecognitionVolumeLevelType>(namedProperty); break;
        case 5: _numberOfPresentations = ValueExtractor.GetValue<Int32>(namedProperty); break;
        default: throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
      }
    }
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    virtual public IModelNode CreateChild(String propertyName, Int32? propertyId, IKey key, out KeyCompatibility keyCompatibility) {
      keyCompatibility = KeyCompatibility.Full;
      if (propertyId == null) throw new ArgumentException("Property id is missing.", "propertyId");
      switch(propertyId.Value) {
        case 1: return CreateLevelInfo(key);
        case 2: return CreateOffsetInfo(key);
        default: throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
      }
    }
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    virtual public IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector) {
      return null;
    }
    #line default
  }
  #line hidden
  public partial class RecognitionLogatomeInfo {
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    private const string __logatomeTypePropertyName = "LogatomeType";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    private const string __levelInfoPropertyName = "LevelInfo";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    private const string __offsetInfoPropertyName = "OffsetInfo";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    private const string __itemTypePropertyName = "ItemType";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    private const string __volumeLevelTypePropertyName = "VolumeLevelType";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    private const string __numberOfPresentationsPropertyName = "NumberOfPresentations";
	public ScalarContinuousValueInfoWrapper<RecognitionLogatomeInfo> LevelInfoWrapper { get; set; }
	public ScalarContinuousValueInfoWrapper<RecognitionLogatomeInfo> OffsetInfoWrapper { get; set; }
    /// <remarks>
    /// This constructor is needed for the XML Serializer 
    /// (it only works with types that have a parameterless constructor). 
    /// </remarks>
    public RecognitionLogatomeInfo() {
		LevelInfoWrapper = new ScalarContinuousValueInfoWrapper<RecognitionLogatomeInfo>(this, __levelInfoPropertyName);
		OffsetInfoWrapper = new ScalarContinuousValueInfoWrapper<RecognitionLogatomeInfo>(this, __offsetInfoPropertyName);
    }

    public RecognitionLogatomeInfo(LogatomeType logatomeType, IScalarContinuousValueInfo<Int32> levelInfo, IScalarContinuousValueInfo<Int32> offsetInfo, RecognitionItemType itemType, RecognitionVolumeLevelType volumeLevelType, Int32 numberOfPresentations) : this() {
      _logatomeType = logatomeType;
      _levelInfo = levelInfo;
      _offsetInfo = offsetInfo;
      _itemType = itemType;
      _volumeLevelType = volumeLevelType;
      _numberOfPresentations = numberOfPresentations;
    }

    public LogatomeType LogatomeType {
      get { return _logatomeType; }
      set { PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _logatomeType, value, this, __logatomeTypePropertyName); }
    } 
    public IScalarContinuousValueInfo<Int32> LevelInfo {
	    get {
		    return _levelInfo;
	    }
	    set {
		    PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _levelInfo, value, this, __levelInfoPropertyName);
	    }
    } 
    public RecognitionItemType ItemType {
      get { return _itemType; }
      set { PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _itemType, value, this, __itemTypePropertyName); }
    } 
    public RecognitionVolumeLevelType VolumeLevelType {
      get { return _volumeLevelType; }
      set {
        PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _volumeLevelType, value, this, __volumeLevelTypePropertyName);
        if ((_volumeLevelType == RecognitionVolumeLevelType.Auto)
          || (_volumeLevelType == RecognitionVolumeLevelType.TestFixed)
          || (_volumeLevelType == RecognitionVolumeLevelType.TestRelativeToLowestThreshold)
          || (_volumeLevelType == RecognitionVolumeLevelType.TestRelativeToThreshold)
          || (_volumeLevelType == RecognitionVolumeLevelType.TestRelativeToHighestThreshold)
          || (_volumeLevelType == RecognitionVolumeLevelType.TestRandom))
        {
                ItemType = RecognitionItemType.TestStimulus; 
            }
            else {
                    ItemType = RecognitionItemType.Maintenance;
            }
          
      }
    } 
    public IScalarContinuousValueInfo<Int32> OffsetInfo {
	    get {
		    return _offsetInfo;
	    }
	    set {
		    PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _offsetInfo, value, this, __offsetInfoPropertyName);
	    }
    } 
    public Int32 NumberOfPresentations {
      get { return _numberOfPresentations; }
      set { PropertyChangedEventHandlerExtensions.ChangeAndNotify(PropertyChanged, ref _numberOfPresentations, value, this, __numberOfPresentationsPropertyName); }
    } 
    #line default

    public Object Clone() {
      var clone = (RecognitionLogatomeInfo)MemberwiseClone();
      clone.PropertyChanged = null;
      clone.LevelInfoWrapper = new ScalarContinuousValueInfoWrapper<RecognitionLogatomeInfo>(clone, __levelInfoPropertyName);
      clone.OffsetInfoWrapper = new ScalarContinuousValueInfoWrapper<RecognitionLogatomeInfo>(clone, __offsetInfoPropertyName);
      return clone;
    }
    #line hidden
    
    private ScalarContinuousValueInfo<Int32> CreateLevelInfo(IKey key) {
      return new ScalarContinuousValueInfo<Int32>();
    }
    private ScalarContinuousValueInfo<Int32> CreateOffsetInfo(IKey key) {
      return new ScalarContinuousValueInfo<Int32>();
    }
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    public override void ReadXml(System.Xml.XmlReader r) {
      r.ReadEnumProperty(__logatomeTypePropertyName, ref _logatomeType);
      r.ReadEnumProperty(__itemTypePropertyName, ref _itemType);
      r.ReadEnumProperty(__volumeLevelTypePropertyName, ref _volumeLevelType);
      r.ReadPrimitiveValueProperty(__numberOfPresentationsPropertyName, ref _numberOfPresentations);
      r.ReadValueInfoProperty(__levelInfoPropertyName, ref _levelInfo);
      r.ReadValueInfoProperty(__offsetInfoPropertyName, ref _offsetInfo);
    }
    public override void WriteXml(System.Xml.XmlWriter w) {
      w.WriteEnumProperty(__logatomeTypePropertyName, _logatomeType);
      w.WriteEnumProperty(__itemTypePropertyName, _itemType);
      w.WriteEnumProperty(__volumeLevelTypePropertyName, _volumeLevelType);
      w.WritePrimitiveValueProperty(__numberOfPresentationsPropertyName, _numberOfPresentations);
      w.WriteValueInfoProperty(__levelInfoPropertyName, _levelInfo);
      w.WriteValueInfoProperty(__offsetInfoPropertyName, _offsetInfo);
    }
  }
  #line default
}
