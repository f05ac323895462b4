namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    using System.CodeDom.Compiler;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml;

    using Norlebex.Core;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.PhonemeTest.Domain.Configuration;
    using Norlebex.PhonemeTest.Domain.Execution;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
    using Norlebex.PhonemeTest.Domain.Serialization.Model;

    /// <summary>
    ///   Code of model node 'DistinctionItems'.
    /// </summary>
    [ModelNode]
    public class DistinctionItems : EntityBase, IDistinctionItems, INotifyPropertyChanged, IModelNode
    {
        /// <summary>
        ///   The internal property string "ItemsInternal".
        ///   Used for construction of ItemsInternal in Items.
        /// </summary>
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __itemsInternalPropertyName = "ItemsInternal";

        #region --- Constructions -----------------------------------------

        /// <summary>
        ///   Simple constructor.
        /// </summary>
        public DistinctionItems(IDistinctionSequence parent, IEnumerable<IDistinctionItem> items)
           : this(parent)
        {
            Guard.ArgumentNotNull(items, "items");
            _items.AddRange(items);
            PropertyChanged.Notify(this, null);
        }

        /// <summary>
        ///   Simple constructor.
        /// </summary>
        public DistinctionItems(IDistinctionSequence parent)
        {
            Guard.ArgumentNotNull(parent, "parent");
            _items = new DistinctionItemCollection(parent);
        }

        /// <summary>
        ///   Set of distinction items.
        /// </summary>
        public IList<IDistinctionItem> Items { get { return _items; } }

        /// <summary>
        ///   Collection of distinction items.
        /// </summary>
        private DistinctionItemCollection _items;
        #endregion

        #region --- INotifyPropertyChanged ---------------------------------

        /// <summary>
        ///   Gets raised, when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region {Property <2> 'ItemsInternal' (internal, persistent)}
        /// <summary>
        ///   Set of distinction items.
        /// </summary>
        [ModelNodeProperty(Id = 0)]
        private IDistinctionItem[] ItemsInternal
        {
            get
            {
                if (_items == null)
                    return null;

                return _items.ToArray();
            }
            set
            {
                if (value != null)
                    _items.AddRange(value);
                else
                    _items.Clear();
            }
        }
        #endregion

        #region {Child-Creation}

        /// <summary>
        ///   Creates child for complex property "ItemsInternal".
        /// </summary>
        private DistinctionItem CreateItemsInternalEntry(IKey key)
        {
            return new DistinctionItem();
        }
        #endregion


        /// <summary>
        ///   Internal ctor, required by ModelNodeFactory and serializer.
        /// </summary>
        internal DistinctionItems()
        {
        }

        /// <summary>
        /// read the data of this entity in the xml tree.
        /// </summary>
        /// <param name="r">the XmlReader that contains the xml source.</param>
        public override void ReadXml(XmlReader r)
        {
            r.ReadCollectionProperty<DistinctionItemCollection, IDistinctionItem>(
                                                                            "Items",
                                                                            ref _items,
                                                                            type =>
                                                                            _items,
                                                                            "Item",
                                                                            type =>
                                                                            new DistinctionItem());
        }

        /// <summary>
        /// Writes the current instance data into an xml file
        /// </summary>
        /// <param name="w">An XmlWriter on the output to write.</param>
        public override void WriteXml(XmlWriter w)
        {
            w.WriteCollectionProperty("Items",
                                                    _items,
                                              "Item");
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
            yield return new NamedProperty(__itemsInternalPropertyName, 0, PropertyType.NodeArray, ItemsInternal);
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
                case 0: ItemsInternal = namedProperty.GetNodeArray<IDistinctionItem>(); break;
                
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
                case 0: return CreateItemsInternalEntry(key);
                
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
    }
}
