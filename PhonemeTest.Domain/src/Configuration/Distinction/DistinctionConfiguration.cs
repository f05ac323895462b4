using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;

using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Configuration.Distinction
{
    [ModelNode]
    public class DistinctionConfiguration : EntityBase, IModelNode, IDistinctionConfiguration, IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        #region Generated code

[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __isEnabledPropertyName = "IsEnabled";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __outputToNextOutputDelayDefaultPropertyName = "OutputToNextOutputDelayDefault";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __difficultyLevelDefaultPropertyName = "DifficultyLevelDefault";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __relativeSpeedStepPropertyName = "RelativeSpeedStep";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minOutToOutDelayPropertyName = "MinOutToOutDelay";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxOutToOutDelayPropertyName = "MaxOutToOutDelay";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __volumeStepPropertyName = "VolumeStep";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minVolumeOffsetPropertyName = "MinVolumeOffset";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxVolumeOffsetPropertyName = "MaxVolumeOffset";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minDifficultyLevelPropertyName = "MinDifficultyLevel";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxDifficultyLevelPropertyName = "MaxDifficultyLevel";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __timeExpenseEstimatePropertyName = "TimeExpenseEstimate";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minDifferenceRecognitionToDetectionForWarningPropertyName = "MinDifferenceRecognitionToDetectionForWarning";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minNumberOfRecognitionConfusionForDistinctionPropertyName = "MinNumberOfRecognitionConfusionForDistinction";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __numberOfPresentationsAllowedPropertyName = "NumberOfPresentationsAllowed";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __answerToNextOutputDelayDefaultPropertyName = "AnswerToNextOutputDelayDefault";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __relativeAnswerStepPropertyName = "RelativeAnswerStep";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minAnswToOutDelayPropertyName = "MinAnswToOutDelay";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxAnswToOutDelayPropertyName = "MaxAnswToOutDelay";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __sequenceTemplatesInternalPropertyName = "SequenceTemplatesInternal";
[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get { return ModelFramework.Services.Key.Empty; }
        }

[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties( ICustomSelector customSelector )
        {
            yield return new NamedProperty( __isEnabledPropertyName, 1, PropertyType.Bool, _isEnabled );
            yield return new NamedProperty( __outputToNextOutputDelayDefaultPropertyName, 2, PropertyType.Int, _outputToNextOutputDelayDefault );
            yield return new NamedProperty( __difficultyLevelDefaultPropertyName, 3, PropertyType.Int, _difficultyLevelDefault );
            yield return new NamedProperty( __relativeSpeedStepPropertyName, 4, PropertyType.Int, _relativeSpeedStep );
            yield return new NamedProperty( __minOutToOutDelayPropertyName, 5, PropertyType.Int, _minOutToOutDelay );
            yield return new NamedProperty( __maxOutToOutDelayPropertyName, 6, PropertyType.Int, _maxOutToOutDelay );
            yield return new NamedProperty( __volumeStepPropertyName, 7, PropertyType.Int, _volumeStep );
            yield return new NamedProperty( __minVolumeOffsetPropertyName, 8, PropertyType.Int, _minVolumeOffset );
            yield return new NamedProperty( __maxVolumeOffsetPropertyName, 9, PropertyType.Int, _maxVolumeOffset );
            yield return new NamedProperty( __minDifficultyLevelPropertyName, 10, PropertyType.Int, _minDifficultyLevel );
            yield return new NamedProperty( __maxDifficultyLevelPropertyName, 11, PropertyType.Int, _maxDifficultyLevel );
            yield return new NamedProperty( __timeExpenseEstimatePropertyName, 12, PropertyType.Int, _timeExpenseEstimate );
            yield return new NamedProperty( __minDifferenceRecognitionToDetectionForWarningPropertyName, 13, PropertyType.Int, _minDifferenceRecognitionToDetectionForWarning );
            yield return new NamedProperty( __minNumberOfRecognitionConfusionForDistinctionPropertyName, 14, PropertyType.Int, _minNumberOfRecognitionConfusionForDistinction );
            yield return new NamedProperty( __numberOfPresentationsAllowedPropertyName, 15, PropertyType.Int, _numberOfPresentationsAllowed );
            yield return new NamedProperty( __answerToNextOutputDelayDefaultPropertyName, 16, PropertyType.Int, _answerToNextOutputDelayDefault );
            yield return new NamedProperty( __relativeAnswerStepPropertyName, 17, PropertyType.Int, _relativeAnswerStep );
            yield return new NamedProperty( __minAnswToOutDelayPropertyName, 18, PropertyType.Int, _minAnswToOutDelay );
            yield return new NamedProperty( __maxAnswToOutDelayPropertyName, 19, PropertyType.Int, _maxAnswToOutDelay );
            yield return new NamedProperty( __sequenceTemplatesInternalPropertyName, 0, PropertyType.NodeArray, SequenceTemplatesInternal );
        }

[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty( INamedProperty namedProperty )
        {
            int? propertyId = namedProperty.Id;
            if( !propertyId.HasValue ) throw new ArgumentException( "Property id is missing.", "namedProperty" );
            switch( propertyId.Value )
            {
            case 1: _isEnabled = namedProperty.GetValue<bool>(); break;
            case 2: _outputToNextOutputDelayDefault = namedProperty.GetValue<int>(); break;
            case 3: _difficultyLevelDefault = namedProperty.GetValue<int>(); break;
            case 4: _relativeSpeedStep = namedProperty.GetValue<int>(); break;
            case 5: _minOutToOutDelay = namedProperty.GetValue<int>(); break;
            case 6: _maxOutToOutDelay = namedProperty.GetValue<int>(); break;
            case 7: _volumeStep = namedProperty.GetValue<int>(); break;
            case 8: _minVolumeOffset = namedProperty.GetValue<int>(); break;
            case 9: _maxVolumeOffset = namedProperty.GetValue<int>(); break;
            case 10: _minDifficultyLevel = namedProperty.GetValue<int>(); break;
            case 11: _maxDifficultyLevel = namedProperty.GetValue<int>(); break;
            case 12: _timeExpenseEstimate = namedProperty.GetValue<int>(); break;
            case 13: _minDifferenceRecognitionToDetectionForWarning = namedProperty.GetValue<int>(); break;
            case 14: _minNumberOfRecognitionConfusionForDistinction = namedProperty.GetValue<int>(); break;
            case 15: _numberOfPresentationsAllowed = namedProperty.GetValue<int>(); break;
            case 16: _answerToNextOutputDelayDefault = namedProperty.GetValue<int>(); break;
            case 17: _relativeAnswerStep = namedProperty.GetValue<int>(); break;
            case 18: _minAnswToOutDelay = namedProperty.GetValue<int>(); break;
            case 19: _maxAnswToOutDelay = namedProperty.GetValue<int>(); break;
            case 0: SequenceTemplatesInternal = namedProperty.GetNodeArray<IDistinctionSequenceTemplate>(); break;
            default: throw new ArgumentException( Format.Invariant( "Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name ) );
            }
        }

[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild( string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility )
        {
            keyCompatibility = KeyCompatibility.Full;
            if( !propertyId.HasValue ) throw new ArgumentException( "Property id is missing.", "propertyId" );
            switch( propertyId.Value )
            {
            case 0: return CreateSequenceTemplatesInternalEntry( key );
            default: throw new ArgumentException( Format.Invariant( "Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName ) );
            }
        }

[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos( ICustomSelector customSelector )
        {
            return null;
        }

        #endregion


        [ModelNodeProperty( Id = 1 )]
        private bool _isEnabled;        
        [ModelNodeProperty( Id = 2 )]
        private int _outputToNextOutputDelayDefault = 200;
        [ModelNodeProperty( Id = 3 )]
        private int _difficultyLevelDefault;

        [ModelNodeProperty( Id = 4 )]
        private int _relativeSpeedStep = 20;
        [ModelNodeProperty( Id = 5 )]
        private int _minOutToOutDelay = 150;
        [ModelNodeProperty( Id = 6 )]
        private int _maxOutToOutDelay = 2100;
        [ModelNodeProperty( Id = 7 )]
        private int _volumeStep = 0;
        [ModelNodeProperty( Id = 8 )]
        private int _minVolumeOffset = 0;
        [ModelNodeProperty( Id = 9 )]
        private int _maxVolumeOffset = 0;
        [ModelNodeProperty(Id = 10)]
        private int _minDifficultyLevel = 0;
        [ModelNodeProperty(Id = 11)]
        private int _maxDifficultyLevel = 0;
        [ModelNodeProperty(Id = 12)]
        private int _timeExpenseEstimate = 5;
        [ModelNodeProperty(Id = 13)]
        private int _minDifferenceRecognitionToDetectionForWarning = 6;
        [ModelNodeProperty(Id = 14)]
        private int _minNumberOfRecognitionConfusionForDistinction = 2;
        [ModelNodeProperty(Id = 15)]
        private int _numberOfPresentationsAllowed = 2;
        [ModelNodeProperty(Id = 16)]
        private int _answerToNextOutputDelayDefault = 500;
        [ModelNodeProperty(Id = 17)]
        private int _relativeAnswerStep = 15;
        [ModelNodeProperty(Id = 18)]
        private int _minAnswToOutDelay = 200;
        [ModelNodeProperty(Id = 19)]
        private int _maxAnswToOutDelay = 2000;

        private ObservableCollection<IDistinctionSequenceTemplate> _sequenceTemplates;

        #region Construction

        internal DistinctionConfiguration()
        {
        }

        public override void ReadXml( XmlReader r )
        {
            r.ReadPrimitiveValueProperty( __isEnabledPropertyName, ref _isEnabled );
            r.ReadPrimitiveValueProperty( __outputToNextOutputDelayDefaultPropertyName, ref _outputToNextOutputDelayDefault);
            
            try { r.ReadPrimitiveValueProperty(__answerToNextOutputDelayDefaultPropertyName, ref _answerToNextOutputDelayDefault); }
            catch { }


            r.ReadPrimitiveValueProperty( __difficultyLevelDefaultPropertyName, ref _difficultyLevelDefault );
            
            r.ReadPrimitiveValueProperty( __relativeSpeedStepPropertyName, ref _relativeSpeedStep );
            r.ReadPrimitiveValueProperty( __minOutToOutDelayPropertyName, ref _minOutToOutDelay );
            r.ReadPrimitiveValueProperty( __maxOutToOutDelayPropertyName, ref _maxOutToOutDelay );

            try { r.ReadPrimitiveValueProperty(__relativeAnswerStepPropertyName, ref this._relativeAnswerStep); }
            catch { }
            try { r.ReadPrimitiveValueProperty(__minAnswToOutDelayPropertyName, ref _minAnswToOutDelay); }
            catch { }
            try { r.ReadPrimitiveValueProperty(__maxAnswToOutDelayPropertyName, ref _maxAnswToOutDelay); }
            catch { }
            
            r.ReadPrimitiveValueProperty( __volumeStepPropertyName, ref _volumeStep );
            r.ReadPrimitiveValueProperty( __minVolumeOffsetPropertyName, ref _minVolumeOffset );
            r.ReadPrimitiveValueProperty( __maxVolumeOffsetPropertyName, ref _maxVolumeOffset );
            r.ReadPrimitiveValueProperty(__minDifficultyLevelPropertyName, ref _minDifficultyLevel);
            r.ReadPrimitiveValueProperty(__maxDifficultyLevelPropertyName, ref _maxDifficultyLevel);
            try { r.ReadPrimitiveValueProperty(__timeExpenseEstimatePropertyName, ref _timeExpenseEstimate); }
            catch { }
            try { r.ReadPrimitiveValueProperty(__minDifferenceRecognitionToDetectionForWarningPropertyName, ref _minDifferenceRecognitionToDetectionForWarning); }
            catch { }
            try { r.ReadPrimitiveValueProperty(__minNumberOfRecognitionConfusionForDistinctionPropertyName, ref _minNumberOfRecognitionConfusionForDistinction); }
            catch { }
            try { r.ReadPrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, ref _numberOfPresentationsAllowed); }
            catch { }
            r.ReadCollectionProperty( "SequenceTemplates", ref _sequenceTemplates, "SequenceTemplate", type => new DistinctionSequenceTemplate() );
        }

        public override void WriteXml( XmlWriter w )
        {
            w.WritePrimitiveValueProperty( __isEnabledPropertyName, _isEnabled );
            w.WritePrimitiveValueProperty( __outputToNextOutputDelayDefaultPropertyName, _outputToNextOutputDelayDefault);
            w.WritePrimitiveValueProperty(__answerToNextOutputDelayDefaultPropertyName, _answerToNextOutputDelayDefault);

            w.WritePrimitiveValueProperty( __difficultyLevelDefaultPropertyName, _difficultyLevelDefault );
            
            w.WritePrimitiveValueProperty( __relativeSpeedStepPropertyName, _relativeSpeedStep );
            w.WritePrimitiveValueProperty( __minOutToOutDelayPropertyName, _minOutToOutDelay );
            w.WritePrimitiveValueProperty( __maxOutToOutDelayPropertyName, _maxOutToOutDelay );

            w.WritePrimitiveValueProperty(__relativeAnswerStepPropertyName, _relativeAnswerStep);
            w.WritePrimitiveValueProperty(__minAnswToOutDelayPropertyName, _minAnswToOutDelay);
            w.WritePrimitiveValueProperty(__maxAnswToOutDelayPropertyName, _maxAnswToOutDelay);
            
            w.WritePrimitiveValueProperty( __volumeStepPropertyName, _volumeStep );
            w.WritePrimitiveValueProperty( __minVolumeOffsetPropertyName, _minVolumeOffset );
            w.WritePrimitiveValueProperty( __maxVolumeOffsetPropertyName, _maxVolumeOffset );
            w.WritePrimitiveValueProperty(__minDifficultyLevelPropertyName, _minDifficultyLevel);
            w.WritePrimitiveValueProperty(__maxDifficultyLevelPropertyName, _maxDifficultyLevel);
            w.WritePrimitiveValueProperty(__timeExpenseEstimatePropertyName, _timeExpenseEstimate);
            w.WritePrimitiveValueProperty(__minDifferenceRecognitionToDetectionForWarningPropertyName, _minDifferenceRecognitionToDetectionForWarning);
            w.WritePrimitiveValueProperty(__minNumberOfRecognitionConfusionForDistinctionPropertyName, _minNumberOfRecognitionConfusionForDistinction);
            w.WritePrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, _numberOfPresentationsAllowed);
            w.WriteCollectionProperty( "SequenceTemplates", _sequenceTemplates, "SequenceTemplate" );
        }

        #endregion

        public DistinctionConfiguration(IEnumerable<IDistinctionSequenceTemplate> sequenceTemplates)
        {
            this._sequenceTemplates =
                new ObservableCollection<IDistinctionSequenceTemplate>(new List<IDistinctionSequenceTemplate>(sequenceTemplates));
        }

        #region IDistinctionConfiguration Members

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set { PropertyChanged.ChangeAndNotify( ref _isEnabled, value, this, __isEnabledPropertyName ); }
        }

        public int OutputToNextOutputDelayDefault
        {
            get { return _outputToNextOutputDelayDefault; }
            set { PropertyChanged.ChangeAndNotify( ref _outputToNextOutputDelayDefault, value, this, __outputToNextOutputDelayDefaultPropertyName ); }
        }

        public int AnswerToNextOutputDelayDefault
        {
            get { return _answerToNextOutputDelayDefault; }
            set { PropertyChanged.ChangeAndNotify( ref _answerToNextOutputDelayDefault, value, this, __answerToNextOutputDelayDefaultPropertyName ); }
        }

        public int DifficultyLevelDefault
        {
            get { return _difficultyLevelDefault; }
            set { PropertyChanged.ChangeAndNotify( ref _difficultyLevelDefault, value, this, __difficultyLevelDefaultPropertyName ); }
        }

        public int RelativeSpeedStep
        {
            get { return _relativeSpeedStep; }
            set { PropertyChanged.ChangeAndNotify( ref _relativeSpeedStep, value, this, __relativeSpeedStepPropertyName ); }
        }

        public int MinOutToOutDelay
        {
            get { return _minOutToOutDelay; }
            set { PropertyChanged.ChangeAndNotify( ref _minOutToOutDelay, value, this, __minOutToOutDelayPropertyName ); }
        }

        public int MaxOutToOutDelay
        {
            get { return _maxOutToOutDelay; }
            set { PropertyChanged.ChangeAndNotify( ref _maxOutToOutDelay, value, this, __maxOutToOutDelayPropertyName ); }
        }

        public int RelativeAnswerStep
        {
            get { return _relativeAnswerStep; }
            set { PropertyChanged.ChangeAndNotify(ref _relativeAnswerStep, value, this, __relativeAnswerStepPropertyName); }
        }

        public int MinAnswToOutDelay
        {
            get { return _minAnswToOutDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _minAnswToOutDelay, value, this, __minAnswToOutDelayPropertyName); }
        }

        public int MaxAnswToOutDelay
        {
            get { return _maxAnswToOutDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _maxAnswToOutDelay, value, this, __maxAnswToOutDelayPropertyName); }
        }

        public int VolumeStep
        {
            get { return this._volumeStep; }
            set { PropertyChanged.ChangeAndNotify( ref _volumeStep, value, this, __volumeStepPropertyName ); }
        }

        public int MinVolumeOffset
        {
            get { return this._minVolumeOffset; }
            set { PropertyChanged.ChangeAndNotify( ref _minVolumeOffset, value, this, __minVolumeOffsetPropertyName ); }
        }

        public int MaxVolumeOffset
        {
            get { return this._maxVolumeOffset; }
            set { PropertyChanged.ChangeAndNotify( ref _maxVolumeOffset, value, this, __maxVolumeOffsetPropertyName ); }
        }
        public int MinDifficultyLevel
        {
            get { return this._minDifficultyLevel; }
            set { PropertyChanged.ChangeAndNotify(ref _minDifficultyLevel, value, this, __minDifficultyLevelPropertyName); }
        }
        public int MaxDifficultyLevel
        {
            get { return this._maxDifficultyLevel; }
            set { PropertyChanged.ChangeAndNotify(ref _maxDifficultyLevel, value, this, __maxDifficultyLevelPropertyName); }
        }

        public int TimeExpenseEstimate
        {
            get { return this._timeExpenseEstimate; }
            set { PropertyChanged.ChangeAndNotify(ref _timeExpenseEstimate, value, this, __timeExpenseEstimatePropertyName); }
        }

        public int MinDifferenceRecognitionToDetectionForWarning
        {
            get { return this._minDifferenceRecognitionToDetectionForWarning; }
            set { PropertyChanged.ChangeAndNotify(ref _minDifferenceRecognitionToDetectionForWarning, value, this, __minDifferenceRecognitionToDetectionForWarningPropertyName); }
        }

        public int MinNumberOfRecognitionConfusionForDistinction
        {
            get { return this._minNumberOfRecognitionConfusionForDistinction; }
            set { PropertyChanged.ChangeAndNotify(ref _minNumberOfRecognitionConfusionForDistinction, value, this, __minNumberOfRecognitionConfusionForDistinctionPropertyName); }
        }

        public int NumberOfPresentationsAllowed
        {
            get { return this._numberOfPresentationsAllowed; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfPresentationsAllowed, value, this, __numberOfPresentationsAllowedPropertyName); }
        }

        public ObservableCollection<IDistinctionSequenceTemplate> SequenceTemplates
        {
            get { return _sequenceTemplates; }
        }

        public void RemoveSequence(IDistinctionSequenceTemplate sequence)
        {
            bool found = false;
            foreach (IDistinctionSequenceTemplate search in this.SequenceTemplates)
            {
                if (sequence.TestPhoneme == search.TestPhoneme && sequence.CarrierPhoneme == search.CarrierPhoneme)
                {
                    found = true;
                    break;
                }
            }

            if (found == true)
            {
                this.SequenceTemplates.Remove(sequence);
            }
        }

        public void CloneSequence(IDistinctionSequenceTemplate sequence)
        {
            IDistinctionSequenceTemplate clone = sequence.Clone() as IDistinctionSequenceTemplate;
            
            if (clone == null)
            {
                return;
            }
            
            // find the position of sequence in the list
            bool found = false;
            int pos = 0;
            foreach (IDistinctionSequenceTemplate search in this.SequenceTemplates)
            {
                if (sequence.TestPhoneme == search.TestPhoneme && sequence.CarrierPhoneme == search.CarrierPhoneme)
                {
                    found = true;
                    break;
                }
                pos++;
            }

            if (found == true)
            {
                this.SequenceTemplates.Insert(pos, clone);
            }
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region ICloneable Members

        public object Clone()
        {
            DistinctionConfiguration clone = ( DistinctionConfiguration )MemberwiseClone();
            clone.PropertyChanged = null;

            if( clone._sequenceTemplates != null )
            {
                List<IDistinctionSequenceTemplate> sequenceTemplates = new List<IDistinctionSequenceTemplate>( clone._sequenceTemplates.Count );
                foreach( IDistinctionSequenceTemplate sequenceTemplate in clone._sequenceTemplates ) sequenceTemplates.Add( ( IDistinctionSequenceTemplate )sequenceTemplate.CloneOrNull() );
                clone._sequenceTemplates = new ObservableCollection<IDistinctionSequenceTemplate>( sequenceTemplates );
            }

            return clone;
        }
        [ModelNodeProperty(Id = 0)]
        private IDistinctionSequenceTemplate[] SequenceTemplatesInternal
        {
            get { return _sequenceTemplates == null ? null : _sequenceTemplates.ToArray(); }
            set { _sequenceTemplates = (value != null) ? new ObservableCollection<IDistinctionSequenceTemplate>(value.ToList()) : null; }
        }

        private DistinctionSequenceTemplate CreateSequenceTemplatesInternalEntry(IKey key)
        {
            return new DistinctionSequenceTemplate();
        }

        #endregion
    }
}
