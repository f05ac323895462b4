using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using System.Xml;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
	[ModelNode]
	public class Distinction : EntityBase, IDistinction, IModelNode
	{

        public Distinction(IList<IDistinctionSequence> sequences)
		{
            Guard.ArgumentNotNull(sequences, "sequences");
            _sequences = new List<IDistinctionSequence>(sequences);
		}

		[ModelNodeProperty(Id = 0)]
		private int _volumeLevelOffset = 0;
		public int VolumeLevelOffset
		{
			get { return _volumeLevelOffset; }
			set
			{
				PropertyChanged.ChangeAndNotify(ref this._volumeLevelOffset, value, this, __volumeLevelOffsetPropertyName);
			}
		}

		[ModelNodeProperty(Id = 1)]
		private int _outputToNextOutputDelay;
		public int OutputToNextOutputDelay
		{
			get { return _outputToNextOutputDelay; }
			set
			{
				PropertyChanged.ChangeAndNotify(ref this._outputToNextOutputDelay, value, this, __outputToNextOutputDelayPropertyName);
			}
		}

		[ModelNodeProperty(Id = 4)]
		private int _answerToNextOutputDelay = 500;
		public int AnswerToNextOutputDelay
		{
			get { return _answerToNextOutputDelay; }
			set
			{
				PropertyChanged.ChangeAndNotify(ref this._answerToNextOutputDelay, value, this, __answerToNextOutputDelayPropertyName);
			}
		}

		[ModelNodeProperty(Id = 2)]
		private int _difficultyLevel = 0;
		public int DifficultyLevel
		{
			get { return _difficultyLevel; }
			set
			{
				PropertyChanged.ChangeAndNotify(ref this._difficultyLevel, value, this, __difficultyLevelPropertyName);
			}
		}

	    private List<IDistinctionSequence> _sequences;

	    public IList<IDistinctionSequence> Sequences
	    {
	        get { return _sequences; }
	        set
	        {
	            _sequences = (List<IDistinctionSequence>) value;
	            PropertyChanged.Notify(this, "Sequences");
	        }
	    }

	    [ModelNodeProperty(Id = 3)]
	    public IDistinctionSequence[] SequencesInternal
	    {
	        get
	        {
	            if (_sequences == null)
	            {
	                return null;
	            }
	            return _sequences.ToArray();
	        }
	        set
	        {
	            _sequences = value != null ? new List<IDistinctionSequence>(value) : null;
	        }
	    }

	    private int _numberOfPresentationsAllowed;

        public int NumberOfPresentationsAllowed
        {
            get { return  _numberOfPresentationsAllowed; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref this._numberOfPresentationsAllowed, value, this, "NumberOfPresentationsAllowed");
            }
        }

        #region IModelNode Members

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __volumeLevelOffsetPropertyName = "VolumeLevelOffset";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __outputToNextOutputDelayPropertyName = "OutputToNextOutputDelay";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __difficultyLevelPropertyName = "DifficultyLevel";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __answerToNextOutputDelayPropertyName = "AnswerToNextOutputDelay";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __sequencesInternalPropertyName = "SequencesInternal";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(
				__volumeLevelOffsetPropertyName,
				0,
				PropertyType.Int,
				this._volumeLevelOffset);
			yield return new NamedProperty(
				__outputToNextOutputDelayPropertyName,
				1,
				PropertyType.Int,
				this._outputToNextOutputDelay);
			yield return new NamedProperty(
				__difficultyLevelPropertyName,
				2,
				PropertyType.Int,
				this._difficultyLevel);
		    yield return new NamedProperty(
				__answerToNextOutputDelayPropertyName,
				4,
				PropertyType.Int,
				this._answerToNextOutputDelay);
			yield return new NamedProperty(
				__sequencesInternalPropertyName,
				3,
				PropertyType.NodeArray,
				this.SequencesInternal);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (namedProperty.Id == null) throw new ArgumentException("Property id is missing.", "namedProperty");
			switch (namedProperty.Id.Value)
			{
				case 0:
					_volumeLevelOffset = namedProperty.GetValue<int>();
					break;
				case 1:
					_outputToNextOutputDelay = namedProperty.GetValue<int>();
					break;
				case 2:
					_difficultyLevel = namedProperty.GetValue<int>();
					break;
			    case 4:
			        _answerToNextOutputDelay = namedProperty.GetValue<int>();
			        break;
			    case 3:
					SequencesInternal = namedProperty.GetNodeArray<IDistinctionSequence>();
					break;
				default: throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;
			if (propertyId == null) throw new ArgumentException("Property id is missing.", "propertyId");
			switch (propertyId.Value)
			{
				case 3:
					return this.CreateSequencesInternalEntry(key);
				default: throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}

		private DistinctionSequence CreateSequencesInternalEntry( IKey key)
		{
			return new DistinctionSequence();
		}

	    public event PropertyChangedEventHandler PropertyChanged;

	    #endregion

        #region Serialization

        public Distinction() {}

        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__volumeLevelOffsetPropertyName, ref _volumeLevelOffset);
            r.ReadPrimitiveValueProperty(__outputToNextOutputDelayPropertyName, ref _outputToNextOutputDelay);
            try
            {
                r.ReadPrimitiveValueProperty(__answerToNextOutputDelayPropertyName, ref _answerToNextOutputDelay);
            }
            catch
            {
                
            }
            
            r.ReadPrimitiveValueProperty(__difficultyLevelPropertyName, ref _difficultyLevel);
            r.ReadCollectionProperty("Sequences", ref _sequences, "Sequence", type => new DistinctionSequence());
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__volumeLevelOffsetPropertyName, _volumeLevelOffset);
            w.WritePrimitiveValueProperty(__outputToNextOutputDelayPropertyName, _outputToNextOutputDelay);
            w.WritePrimitiveValueProperty(__answerToNextOutputDelayPropertyName, _answerToNextOutputDelay);
            w.WritePrimitiveValueProperty(__difficultyLevelPropertyName, _difficultyLevel);
            w.WriteCollectionProperty("Sequences", _sequences, "Sequence");
        }

        #endregion
    }
}
