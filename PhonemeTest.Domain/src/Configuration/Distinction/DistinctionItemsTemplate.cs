namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;
    using Norlebex.Core;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.ModelFramework.ValueRanges;
    using Norlebex.PhonemeTest.Domain.Configuration;
    using Norlebex.PhonemeTest.Domain.Serialization.Model;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

    [ModelNode]
    public class DistinctionItemsTemplate : EntityBase,
        IDistinctionItemsTemplate, ICloneable, INotifyPropertyChanged, IModelNode
    {
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __randomizeSequencePropertyName = "RandomizeSequence";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __carrierPhonemeLevelOffsetRangePropertyName = "CarrierPhonemeLevelOffsetRange";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __carrierPhonemeIntroLengthPropertyName = "CarrierPhonemeIntroLength";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __carrierPhonemePresentationsPropertyName = "CarrierPhonemePresentations";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __testPhonemeLevelOffsetRangePropertyName = "TestPhonemeLevelOffsetRange";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __testPhonemePositionPropertyName = "TestPhonemePosition";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __testPhonemeMinimalSpacingPropertyName = "TestPhonemeMinimalSpacing";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __numberOfCorrectAnswersForFastAbortPropertyName = "NumberOfCorrectAnswersForFastAbort";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __numberOfSequencePresentationPropertyName = "NumberOfSequencePresentation";

        #region fields

        [ModelNodeProperty(Id = 0)]
        private bool _randomizeSequence = false;

        [ModelNodeProperty(Id = 1)]
        private IScalarContinuousValueRange<int> _carrierPhonemeLevelOffsetRange = null;

        [ModelNodeProperty(Id = 2)]
        private UInt16 _carrierPhonemeIntroLength;

        [ModelNodeProperty(Id = 3)]
        private UInt16 _carrierPhonemePresentations;

        [ModelNodeProperty(Id = 4)]
        private IScalarContinuousValueRange<int> _testPhonemeLevelOffsetRange = null;

        [ModelNodeProperty(Id = 5)]
        private UInt16 _testPhonemePosition;

        [ModelNodeProperty(Id = 6)]
        private UInt16 _testPhonemeMinimalSpacing;

        [ModelNodeProperty(Id = 7)]
        private Int32 _numberOfCorrectAnswersForFastAbort = 3;

        [ModelNodeProperty(Id = 8)]
        private UInt16 _numberOfSequencePresentation = 0;

        #endregion

        #region c'tor

        public DistinctionItemsTemplate()
        {
            CarrierPhonemeLevelOffsetRangeWrapper = new ScalarContinuousValueRangeWrapper<DistinctionItemsTemplate>(this, __carrierPhonemeLevelOffsetRangePropertyName);
            TestPhonemeLevelOffsetRangeWrapper = new ScalarContinuousValueRangeWrapper<DistinctionItemsTemplate>(this, __testPhonemeLevelOffsetRangePropertyName);
        }

        public DistinctionItemsTemplate(
            bool randomizeSequence,
            IScalarContinuousValueRange<int> carrierPhonemeLevelOffsetRange,
            UInt16 carrierPhonemeIntroLength,
            UInt16 carrierPhonemePresentations,
            IScalarContinuousValueRange<int> testPhonemeLevelOffsetRange,
            UInt16 testPhonemePosition,
            UInt16 testPhonemeMinimalSpacing,
            UInt16 numberOfSequencePresentation)
            : this()
        {
            _randomizeSequence = randomizeSequence;
            _carrierPhonemeLevelOffsetRange = carrierPhonemeLevelOffsetRange;
            _carrierPhonemeIntroLength = carrierPhonemeIntroLength;
            _carrierPhonemePresentations = carrierPhonemePresentations;
            _testPhonemeLevelOffsetRange = testPhonemeLevelOffsetRange;
            _testPhonemePosition = testPhonemePosition;
            _testPhonemeMinimalSpacing = testPhonemeMinimalSpacing;
            _numberOfSequencePresentation = numberOfSequencePresentation;
        }

        #endregion

        #region IDistinctionItemTemplate

        /// <summary>
        /// Gets or sets the value indicating wether the order in which the two sequences are presented is randomized across patients
        /// </summary>
        public bool RandomizeSequence
        {
            get
            {
                return _randomizeSequence;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<Boolean>(ref this._randomizeSequence, value, this, __randomizeSequencePropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the carrier phoneme level offset range
        /// </summary>
        public IScalarContinuousValueRange<int> CarrierPhonemeLevelOffsetRange
        {
            get
            {
                return _carrierPhonemeLevelOffsetRange;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<IScalarContinuousValueRange<int>>(ref this._carrierPhonemeLevelOffsetRange, value, this, __carrierPhonemeLevelOffsetRangePropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the carrier phoneme intro length
        /// </summary>
        public UInt16 CarrierPhonemeIntroLength
        {
            get
            {
                return _carrierPhonemeIntroLength;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<UInt16>(ref this._carrierPhonemeIntroLength, value, this, __carrierPhonemeIntroLengthPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the carrier phoneme presentations
        /// </summary>
        public UInt16 CarrierPhonemePresentations
        {
            get
            {
                return _carrierPhonemePresentations;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<UInt16>(ref this._carrierPhonemePresentations, value, this, __carrierPhonemePresentationsPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the test phoneme level offset range
        /// </summary>
        public IScalarContinuousValueRange<int> TestPhonemeLevelOffsetRange
        {
            get
            {
                return _testPhonemeLevelOffsetRange;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<IScalarContinuousValueRange<int>>(ref this._testPhonemeLevelOffsetRange, value, this, __testPhonemeLevelOffsetRangePropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the test phoneme position
        /// </summary>
        public UInt16 TestPhonemePosition
        {
            get
            {
                return _testPhonemePosition;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<UInt16>(ref this._testPhonemePosition, value, this, __testPhonemePositionPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the test phoneme minimal spacing
        /// </summary>
        public UInt16 TestPhonemeMinimalSpacing
        {
            get
            {
                return _testPhonemeMinimalSpacing;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<UInt16>(ref this._testPhonemeMinimalSpacing, value, this, __testPhonemeMinimalSpacingPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the number of correct answers for fast abort 
        /// </summary>
        public Int32 NumberOfCorrectAnswersForFastAbort
        {
            get
            {
                return _numberOfCorrectAnswersForFastAbort;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<Int32>(ref this._numberOfCorrectAnswersForFastAbort, value, this, __numberOfCorrectAnswersForFastAbortPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the number of times the sequence is to be presented to the patient.
        /// </summary>
        public UInt16 NumberOfSequencePresentation
        {
            get
            {
                return _numberOfSequencePresentation;
            }
            set
            {
                this.PropertyChanged.ChangeAndNotify<UInt16>(ref this._numberOfSequencePresentation, value, this, __numberOfSequencePresentationPropertyName);
            }
        }

        #endregion

        public object Clone()
        {
            DistinctionItemsTemplate clone = (DistinctionItemsTemplate)this.MemberwiseClone();
            clone.PropertyChanged = null;
            clone.CarrierPhonemeLevelOffsetRangeWrapper = new ScalarContinuousValueRangeWrapper<DistinctionItemsTemplate>(clone, __carrierPhonemeLevelOffsetRangePropertyName);
            clone.TestPhonemeLevelOffsetRangeWrapper = new ScalarContinuousValueRangeWrapper<DistinctionItemsTemplate>(clone, __testPhonemeLevelOffsetRangePropertyName);
            return clone;
        }

        private Serialization.ModelNode.ScalarContinuousValueRange<Int32> CreateCarrierPhonemeLevelOffsetRange(IKey key)
        {
            return new Serialization.ModelNode.ScalarContinuousValueRange<Int32>();
        }

        private Serialization.ModelNode.ScalarContinuousValueRange<Int32> CreateTestPhonemeLevelOffsetRange(IKey key)
        {
            return new Serialization.ModelNode.ScalarContinuousValueRange<Int32>();
        }

        #region INotifyPropertyChangedProvider

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Gets or sets the wrapper for the carrier phoneme level offset range value range property.
        /// </summary>
        public ScalarContinuousValueRangeWrapper<DistinctionItemsTemplate> CarrierPhonemeLevelOffsetRangeWrapper { get; set; }

        /// <summary>
        /// Gets or sets the wrapper for the test phoneme level offset range value range property.
        /// </summary>
        public ScalarContinuousValueRangeWrapper<DistinctionItemsTemplate> TestPhonemeLevelOffsetRangeWrapper { get; set; }

        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty<Boolean>(__randomizeSequencePropertyName, ref _randomizeSequence);
            r.ReadPrimitiveValueProperty<UInt16>(__numberOfSequencePresentationPropertyName, ref _numberOfSequencePresentation);
            r.ReadPrimitiveValueProperty<UInt16>(__carrierPhonemeIntroLengthPropertyName, ref _carrierPhonemeIntroLength);
            r.ReadPrimitiveValueProperty<UInt16>(__carrierPhonemePresentationsPropertyName, ref _carrierPhonemePresentations);
            r.ReadPrimitiveValueProperty<UInt16>(__testPhonemePositionPropertyName, ref _testPhonemePosition);
            r.ReadPrimitiveValueProperty<UInt16>(__testPhonemeMinimalSpacingPropertyName, ref _testPhonemeMinimalSpacing);
            try
            {
                r.ReadPrimitiveValueProperty<Int32>(__numberOfCorrectAnswersForFastAbortPropertyName, ref _numberOfCorrectAnswersForFastAbort);
            }
            catch
            {
            }
            
            r.ReadValueRangeProperty<Int32>(__carrierPhonemeLevelOffsetRangePropertyName, ref this._carrierPhonemeLevelOffsetRange);
            r.ReadValueRangeProperty<Int32>(__testPhonemeLevelOffsetRangePropertyName, ref this._testPhonemeLevelOffsetRange);
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty<Boolean>(__randomizeSequencePropertyName, _randomizeSequence);
            w.WritePrimitiveValueProperty<UInt16>(__numberOfSequencePresentationPropertyName, _numberOfSequencePresentation);
            w.WritePrimitiveValueProperty<UInt16>(__carrierPhonemeIntroLengthPropertyName, _carrierPhonemeIntroLength);
            w.WritePrimitiveValueProperty<UInt16>(__carrierPhonemePresentationsPropertyName, _carrierPhonemePresentations);
            w.WritePrimitiveValueProperty<UInt16>(__testPhonemePositionPropertyName, _testPhonemePosition);
            w.WritePrimitiveValueProperty<UInt16>(__testPhonemeMinimalSpacingPropertyName, _testPhonemeMinimalSpacing);
            w.WritePrimitiveValueProperty<Int32>(__numberOfCorrectAnswersForFastAbortPropertyName, _numberOfCorrectAnswersForFastAbort);

            w.WriteValueRangeProperty<Int32>(__carrierPhonemeLevelOffsetRangePropertyName, _carrierPhonemeLevelOffsetRange);
            w.WriteValueRangeProperty<Int32>(__testPhonemeLevelOffsetRangePropertyName, _testPhonemeLevelOffsetRange);
        }
        #region IModelNode

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get { return Norlebex.ModelFramework.Services.Key.Empty; }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            #region Enumerate property values

            INamedProperty namedProperty;

            namedProperty = new NamedProperty(__randomizeSequencePropertyName,0, PropertyType.Bool, this._randomizeSequence);
            yield return namedProperty;

            namedProperty = new NamedProperty(__carrierPhonemeLevelOffsetRangePropertyName,1, PropertyType.Node, this._carrierPhonemeLevelOffsetRange);
            yield return namedProperty;

            namedProperty = new NamedProperty(__carrierPhonemeIntroLengthPropertyName,2, PropertyType.Ushort, this._carrierPhonemeIntroLength);
            yield return namedProperty;

            namedProperty = new NamedProperty(__carrierPhonemePresentationsPropertyName,3, PropertyType.Ushort, this._carrierPhonemePresentations);
            yield return namedProperty;

            namedProperty = new NamedProperty(__testPhonemeLevelOffsetRangePropertyName,4, PropertyType.Node, this._testPhonemeLevelOffsetRange);
            yield return namedProperty;

            namedProperty = new NamedProperty(__testPhonemePositionPropertyName,5, PropertyType.Ushort, this._testPhonemePosition);
            yield return namedProperty;

            namedProperty = new NamedProperty(__testPhonemeMinimalSpacingPropertyName,6, PropertyType.Ushort, this._testPhonemeMinimalSpacing);
            yield return namedProperty;

            namedProperty = new NamedProperty(__numberOfCorrectAnswersForFastAbortPropertyName,7, PropertyType.Int, this._numberOfCorrectAnswersForFastAbort);
            yield return namedProperty;

            namedProperty = new NamedProperty(__numberOfSequencePresentationPropertyName,8, PropertyType.Ushort, this._numberOfSequencePresentation);
            yield return namedProperty;
            #endregion
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
            {
                throw new ArgumentException(@"Property id is missing.", "namedProperty");
            }

            switch (namedProperty.Id.Value)
            {
                case 0:
                    _randomizeSequence = namedProperty.GetValue<Boolean>();
                    break;
                case 1:
                    _carrierPhonemeLevelOffsetRange = namedProperty.GetNode<IScalarContinuousValueRange<Int32>>();
                    break;
                case 2:
                    _carrierPhonemeIntroLength = namedProperty.GetValue<UInt16>();
                    break;
                case 3:
                    _carrierPhonemePresentations = namedProperty.GetValue<UInt16>();
                    break;
                case 4:
                    _testPhonemeLevelOffsetRange = namedProperty.GetNode<IScalarContinuousValueRange<Int32>>();
                    break;
                case 5:
                    _testPhonemePosition = namedProperty.GetValue<UInt16>();
                    break;
                case 6:
                    _testPhonemeMinimalSpacing = namedProperty.GetValue<UInt16>();
                    break;
                case 7:
                    _numberOfCorrectAnswersForFastAbort = namedProperty.GetValue<Int32>();
                    break;
                case 8:
                    _numberOfSequencePresentation = namedProperty.GetValue<UInt16>();
                    break;
                default:
                    throw new ArgumentException(Format.Invariant(@"Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;

            if (propertyId == null)
            {
                throw new ArgumentException(@"Property id is missing.", "propertyId");
            }

            switch (propertyId.Value)
            {
                case 1:
                    return CreateCarrierPhonemeLevelOffsetRange(key);
                case 4:
                    return CreateTestPhonemeLevelOffsetRange(key);
                default:
                    throw new ArgumentException(Format.Invariant(@"Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion
    }
}
