namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    using System.CodeDom.Compiler;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    using Norlebex.Core;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.PhonemeTest.Domain.Configuration;
    using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
    using Norlebex.PhonemeTest.Domain.Execution;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
    using Norlebex.PhonemeTest.Domain.Serialization.Model;

    /// <summary>
    ///   Code of model node 'DistinctionSequence'.
    /// </summary>
    [ModelNode]
    public class DistinctionSequence : EntityBase, IModelNode, IDistinctionSequence, INotifyPropertyChanged, IXmlSerializable
    {
        /// <summary>
        ///   The internal property string "CarrierPhoneme".
        ///   Used for construction of CarrierPhoneme in CarrierPhoneme.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __carrierPhonemePropertyName = "CarrierPhoneme";

        /// <summary>
        ///   The internal property string "TestPhoneme".
        ///   Used for construction of TestPhoneme in TestPhoneme.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __testPhonemePropertyName = "TestPhoneme";

        /// <summary>
        ///   The internal property string "NumberOfStimuliPerBlock".
        ///   Used for construction of NumberOfStimuliPerBlock in NumberOfStimuliPerBlock.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __numberOfStimuliPerBlockPropertyName = "NumberOfStimuliPerBlock";

        /// <summary>
        ///   The internal property string "NumberOfCorrectAnswersForFastAbort".
        ///   Used for construction of NumberOfCorrectAnswersForFastAbort in NumberOfCorrectAnswersForFastAbort.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __numberOfCorrectAnswersForFastAbortPropertyName = "NumberOfCorrectAnswersForFastAbort";

        /// <summary>
        ///   The internal property string "IsCompleted".
        ///   Used for construction of IsCompleted in IsCompleted.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __isCompletedPropertyName = "IsCompleted";

        /// <summary>
        ///   The internal property string "Training".
        ///   Used for construction of Training in Training.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __trainingPropertyName = "Training";

        /// <summary>
        ///   The internal property string "Test".
        ///   Used for construction of Test in Test.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __testPropertyName = "Test";

        #region {Property <3> 'CarrierPhoneme' (persistent)}

        /// <summary>
        ///   Carrier phoneme.
        /// </summary>
        [ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
        private PhonemeType _carrierPhoneme;

        #endregion
        #region {Property <4> 'TestPhoneme' (persistent)}

        /// <summary>
        ///   Test phoneme.
        /// </summary>
        [ModelNodeProperty(Id = 1, TypeHint = PropertyTypeHint.CustomEnum)]
        private PhonemeType _testPhoneme;

        #endregion
        #region {Property <5> 'NumberOfStimuliPerBlock' (persistent)}

        /// <summary>
        ///   Number of stimuli per block.
        /// </summary>
        [ModelNodeProperty(Id = 2)]
        private int _numberOfStimuliPerBlock = 5;

        #endregion
        #region {Property <6> 'NumberOfCorrectAnswersForFastAbort' (persistent)}

        /// <summary>
        ///   Number of correct answers required for fast abort of sequence execution.
        /// </summary>
        [ModelNodeProperty(Id = 3)]
        private int _numberOfCorrectAnswersForFastAbort = 3;

        #endregion
        #region {Property <7> 'IsCompleted' (persistent)}

        /// <summary>
        ///   Flags, whether the sequence was completed.
        /// </summary>
        [ModelNodeProperty(Id = 4)]
        private bool _isCompleted;

        #endregion
        #region {Property <8> 'Training' (persistent, complex)}

        /// <summary>
        ///   Distinction training items.
        /// </summary>
        [ModelNodeProperty(Id = 5)]
        private DistinctionItems _training;

        #endregion
        #region {Property <9> 'Test' (persistent, complex)}

        /// <summary>
        ///   Distinction test items.
        /// </summary>
        [ModelNodeProperty(Id = 6)]
        private DistinctionItems _test;

        #endregion



        /// <summary>
        ///   Internal ctor, required by ModelNodeFactory and serializer.
        /// </summary>
        internal DistinctionSequence()
        {
        }

        /// <summary>
        /// read the data of this entity in the xml tree.
        /// </summary>
        /// <param name="r">the XmlReader that contains the xml source.</param>
        public override void ReadXml(XmlReader r)
        {
            r.ReadEnumProperty            (__carrierPhonemePropertyName, ref _carrierPhoneme);
            r.ReadEnumProperty            (__testPhonemePropertyName, ref _testPhoneme);
            {
 // old code has no property NumberOfStimuliPerBlock. We can ignore this.
                try { r.ReadPrimitiveValueProperty     (__numberOfStimuliPerBlockPropertyName, ref _numberOfStimuliPerBlock); }
                catch { }
            }
            {
 // old code has no property NumberOfCorrectAnswersForFastAbort. We can ignore this.
                try { r.ReadPrimitiveValueProperty     (__numberOfCorrectAnswersForFastAbortPropertyName, ref _numberOfCorrectAnswersForFastAbort); }
                catch { }
            }
            r.ReadPrimitiveValueProperty  (__isCompletedPropertyName, ref _isCompleted);
            r.ReadObjectProperty          (__trainingPropertyName, ref _training, type => new DistinctionItems(this));
            r.ReadObjectProperty          (__testPropertyName, ref _test, type => new DistinctionItems(this));
        }

        /// <summary>
        /// Writes the current instance data into an xml file
        /// </summary>
        /// <param name="w">An XmlWriter on the output to write.</param>
        public override void WriteXml(XmlWriter w)
        {
            w.WriteEnumProperty     (__carrierPhonemePropertyName, _carrierPhoneme);
            w.WriteEnumProperty     (__testPhonemePropertyName, _testPhoneme);
            w.WritePrimitiveValueProperty  (__numberOfStimuliPerBlockPropertyName, _numberOfStimuliPerBlock);
            w.WritePrimitiveValueProperty  (__numberOfCorrectAnswersForFastAbortPropertyName, _numberOfCorrectAnswersForFastAbort);
            w.WritePrimitiveValueProperty  (__isCompletedPropertyName, _isCompleted);
            w.WriteObjectProperty   (__trainingPropertyName, _training);
            w.WriteObjectProperty   (__testPropertyName, _test);
        }

        #region --- IEntity -----------------------------------------------

        #region --- IModelNode --------------------------------------------

        /// <summary>
        ///   Key
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get
            {
                return Norlebex.ModelFramework.Services.Key.Empty;
            }
        }

        /// <summary>
        ///   Gets all named properties of this instance.
        /// </summary>
        /// <param name="customSelector">
        ///   A custom selector to return properties only.
        /// </param>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector = null)
        {
            // "IModelNode" properties
            yield return new NamedProperty(__carrierPhonemePropertyName, 0, PropertyType.Enum, _carrierPhoneme);
            yield return new NamedProperty(__testPhonemePropertyName, 1, PropertyType.Enum, _testPhoneme);
            yield return new NamedProperty(__numberOfStimuliPerBlockPropertyName, 2, PropertyType.Int, _numberOfStimuliPerBlock);
            yield return new NamedProperty(__numberOfCorrectAnswersForFastAbortPropertyName, 3, PropertyType.Int, _numberOfCorrectAnswersForFastAbort);
            yield return new NamedProperty(__isCompletedPropertyName, 4, PropertyType.Bool, _isCompleted);
            yield return new NamedProperty(__trainingPropertyName, 5, PropertyType.Node, _training);
            yield return new NamedProperty(__testPropertyName, 6, PropertyType.Node, _test);
        }

        /// <summary>
        ///   Sets a property by name.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (!namedProperty.Id.HasValue)
                throw new ArgumentException("Property id is missing.", "namedProperty");

            switch (namedProperty.Id.Value)
            {
  //----------------------------------------
  //   "IModelNode" properties
  //----------------------------------------
                case 0: _carrierPhoneme = namedProperty.GetValue<PhonemeType>(); break;
                case 1: _testPhoneme = namedProperty.GetValue<PhonemeType>(); break;
                case 2: _numberOfStimuliPerBlock = namedProperty.GetValue<int>(); break;
                case 3: _numberOfCorrectAnswersForFastAbort = namedProperty.GetValue<int>(); break;
                case 4: _isCompleted = namedProperty.GetValue<bool>(); break;
                case 5: _training = namedProperty.GetNode<DistinctionItems>(); break;
                case 6: _test = namedProperty.GetNode<DistinctionItems>(); break;
                
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.",
                                                                 namedProperty.Id.Value, namedProperty.Name));
            }
        }

        /// <summary>
        ///   Creates a child.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = default(KeyCompatibility);

            if (!propertyId.HasValue)
                throw new ArgumentException("Property id is missing.", "propertyId");

            switch (propertyId.Value)
            {
  //----------------------------------------
  //   "IModelNode" properties
  //----------------------------------------
                case 5: return CreateTraining(key);
                case 6: return CreateTest(key);
                
                default:
                    throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.",
                                                                 propertyId.Value, propertyName));
            }
        }

        /// <summary>
        ///   Gets all bulk property infos of this instance.
        /// </summary>
        /// <param name="customSelector">
        ///   A custom selector to return properties only.
        /// </param>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector = null)
        {
            return null;

        }
        #endregion

        #endregion

        #region {Constructors}

        /// <summary>
        /// Initializes a new instance of the <see cref="DistinctionSequence"/> class.
        /// Fast ctor, just sets all properties.
        /// </summary>
        public DistinctionSequence(PhonemeType carrierPhoneme, PhonemeType testPhoneme, int numberOfStimuliPerBlock,
                                   int numberOfCorrectAnswersForFastAbort,
                                   IEnumerable<IDistinctionItem> trainingItems,
                                   IEnumerable<IDistinctionItem> testItems,
                                   bool isStartSequence,
                                   IDistinctionStartSequenceCriteria startSequenceCriteria)
        {
            Guard.ArgumentNotNull(trainingItems, "trainingItems");
            Guard.ArgumentNotNull(testItems, "testItems");
            _numberOfStimuliPerBlock = numberOfStimuliPerBlock;
            _numberOfCorrectAnswersForFastAbort = numberOfCorrectAnswersForFastAbort;
            _carrierPhoneme = carrierPhoneme;
            _testPhoneme = testPhoneme;
            _isStartSequence = isStartSequence;
            _startSequenceCriteria = startSequenceCriteria;
            _training = new DistinctionItems(this, trainingItems);
            _test = new DistinctionItems(this, testItems);
        }
        #endregion            
        /// <summary>
        ///   Carrier phoneme.
        /// </summary>
        public PhonemeType CarrierPhoneme 
        { 
            get 
            { 
                return _carrierPhoneme;
            }
        }
        /// <summary>
        ///   Test phoneme.
        /// </summary>
        public PhonemeType TestPhoneme 
        { 
            get 
            { 
                return _testPhoneme;
            }
        }
        /// <summary>
        ///   Number of stimuli per block.
        /// </summary>
        public int NumberOfStimuliPerBlock 
        { 
            get 
            { 
                return _numberOfStimuliPerBlock;
            }
        }
        /// <summary>
        ///   Number of correct answers required for fast abort of sequence execution.
        /// </summary>
        public int NumberOfCorrectAnswersForFastAbort 
        { 
            get 
            { 
                return _numberOfCorrectAnswersForFastAbort;
            }
        }            
        /// <summary>
        ///   Flags, whether the sequence was completed.
        /// </summary>
        public bool IsCompleted 
        { 
            get 
            { 
                return _isCompleted;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _isCompleted, value, this, __isCompletedPropertyName);
            }
        }
        /// <summary>
        ///   Distinction training items.
        /// </summary>
        public IDistinctionItems Training 
        { 
            get 
            { 
                return _training;
            }
        }
        /// <summary>
        ///   Distinction test items.
        /// </summary>
        public IDistinctionItems Test 
        { 
            get 
            { 
                return _test;
            }
        }

        /// <summary>
        ///   Flag which indicates, if this sequence should be executed as start sequence at the beginning
        ///   of each subtest.
        ///   If set, one of the <see cref="StartSequenceCriteria"/> must be met first, until this
        ///   sequence is executed automatically. 
        /// </summary>
        public bool IsStartSequence { get { return _isStartSequence; } }
        private bool _isStartSequence;
            
        /// <summary>
        ///   Start sequence criteria.
        /// </summary>
        public IDistinctionStartSequenceCriteria StartSequenceCriteria { get { return _startSequenceCriteria; }}
        private IDistinctionStartSequenceCriteria _startSequenceCriteria;

        #region {Changed Event}
        /// <summary>
        /// Occurs when value of any property of this instance changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region {Child-Creation}
        /// <summary>
        ///   Creates new training element.
        /// </summary>
        private DistinctionItems CreateTraining(IKey key)
        {
            return new DistinctionItems(this);
        }

        /// <summary>
        ///   Creates new test element.
        /// </summary>
        private DistinctionItems CreateTest(IKey key)
        {
            return new DistinctionItems(this);
        }
        #endregion
    }
}
