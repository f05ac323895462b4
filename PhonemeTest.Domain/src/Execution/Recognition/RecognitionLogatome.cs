using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel;

using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using System.Collections.Generic;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
	[ModelNode]
	public class RecognitionLogatome 
		: EntityBase
		, IModelNode
		, IRecognitionLogatome
		, INotifyPropertyChanged
		, IComparable<LogatomeType>
		, IXmlSerializable
    {
		#region Persitent properties

		[ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
		LogatomeType _logatomeType;

		#endregion

	    
		#region IModelNode members

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__logatomeTypePropertyName, 0, PropertyType.Enum, _logatomeType);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if(!namedProperty.Id.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "namedProperty");
			}
	
			switch(namedProperty.Id.Value)
			{
				case 0:
				
					_logatomeType = ValueExtractor.GetValue<LogatomeType>(namedProperty);
					break;

				default:
					throw new ArgumentException(Core.Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;

			if(!propertyId.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "propertyId");
			}

			switch(propertyId.Value)
			{
				default:
					throw new ArgumentException(Core.Format.Invariant( "Cannot create child for unknown property with id={0}, name={1}.",propertyId.Value, propertyName));
			}
		}
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
		
		#endregion


		public RecognitionLogatome(LogatomeType logatome)
		{
			this._logatomeType = logatome;
		}
		
		
		public LogatomeType LogatomeType 
		{
			get { return this._logatomeType; }
		}

		public event PropertyChangedEventHandler PropertyChanged;



		public int CompareTo(LogatomeType other)
		{
			return (string.Compare(_logatomeType.ToString(), other.ToString(), StringComparison.InvariantCulture));
		}

		internal RecognitionLogatome() { }
		
		public override void ReadXml(XmlReader r)
		{
			r.ReadEnumProperty<LogatomeType>(__logatomeTypePropertyName, ref _logatomeType);
		}
		
		public override void WriteXml(XmlWriter w)
		{
			w.WriteEnumProperty(__logatomeTypePropertyName, _logatomeType);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __logatomeTypePropertyName = "LogatomeType";
	}
}
