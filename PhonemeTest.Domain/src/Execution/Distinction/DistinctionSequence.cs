using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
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
	public class DistinctionSequence : EntityBase, IDistinctionSequence
	{

		[ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
		private PhonemeType _carrierPhone;
		public PhonemeType CarrierPhoneme
		{
			get { return _carrierPhone; }
		}

		[ModelNodeProperty(Id = 1, TypeHint = PropertyTypeHint.ObjectArray)]
		private readonly DistinctionItemCollection _items;
		public IList<IDistinctionItem> Items
		{
			get
			{
				return _items;
			}
		}

		public DistinctionSequence(PhonemeType carrierPhoneme, IList<IDistinctionItem> items)
		{
			_carrierPhone = carrierPhoneme;
            _items = new DistinctionItemCollection(this);
            _items.AddRange(items);
		}

	    internal DistinctionSequence()
	    {
            _items = new DistinctionItemCollection(this);
	    }

        public IDistinctionItem GetTone()
        {
            return _items[0];
        }

        #region IModelNode Members

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __carrierPhonePropertyName = "CarrierPhone";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __itemsPropertyName = "Items";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(
				__carrierPhonePropertyName,
				0,
				PropertyType.EnumString,
				this._carrierPhone);
			yield return (INamedProperty) new NamedProperty(
				__itemsPropertyName,
				1,
				PropertyType.NodeArray,
				this._items);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (namedProperty.Id == null) throw new ArgumentException("Property id is missing.", "namedProperty");
		    switch (namedProperty.Id.Value)
		    {
		        default:
		            throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
		    }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;
			if (propertyId == null) throw new ArgumentException("Property id is missing.", "propertyId");
			switch (propertyId.Value)
			{
				default: throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}

		#endregion

        #region Serialization

        public override void ReadXml(XmlReader r)
        {
            r.ReadEnumProperty(__carrierPhonePropertyName, ref _carrierPhone);
            r.ReadValueArrayProperty(__itemsPropertyName, _items, "DistinctionItem", type => new DistinctionItem());
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WriteEnumProperty(__carrierPhonePropertyName, _carrierPhone);
            w.WriteValueArrayProperty(__itemsPropertyName, _items, "DistinctionItem");
        }

        #endregion
    }
}
