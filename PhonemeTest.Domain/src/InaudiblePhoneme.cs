namespace Norlebex.PhonemeTest.Domain
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Xml;
    using Norlebex.Core;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Serialization;
    using Serialization.Model;
    using Serialization.ModelNode;

    /// <summary>
    /// This class represents a single inaudible phoneme.
    /// </summary>
    [ModelNode(IsDerivedClass = true, TypeDiscriminator = PhonemeAudibilityBase.TypeDiscriminator.InaudiblePhoneme)]
    public sealed class InaudiblePhoneme : PhonemeAudibilityBase, IModelNode
    {
        #region Statics

        public static readonly InaudiblePhoneme Accepted = new InaudiblePhoneme(true);
        public static readonly InaudiblePhoneme Unaccepted = new InaudiblePhoneme(false);

        #endregion

        #region Constructors

        internal InaudiblePhoneme()
            : base(false)
        {
        }

        private InaudiblePhoneme(bool isAccepted)
            : base(isAccepted)
        {
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the phoneme is audible.
        /// </summary>
        /// <remarks>
        /// Always returns false.
        /// </remarks>
        public override bool IsAudible
        {
            get { return false; }
        }

        public override IPhonemeAudibility Accept()
        {
            return Accepted;
        }

		#region Implementation of our specific serialization code

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("type", "InaudiblePhoneme");
            base.WriteXml(writer);
        }
		#endregion

        #region Implementation of the model framework

        #region ModelNode

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IKey Key
        {
            get
            {
                return new Key(TypeDiscriminator.InaudiblePhoneme, PropertyType.Enum);
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            foreach (var namedProperty in base.GetProperties(customSelector))
            {
                yield return namedProperty;
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override void SetProperty(INamedProperty namedProperty)
        {
            if (!namedProperty.Id.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "namedProperty");
            }
            switch (namedProperty.Id.Value)
            {
                default: base.SetProperty(namedProperty); break;
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (!propertyId.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }
            switch (propertyId.Value)
            {
                default: return base.CreateChild(propertyName, propertyId, key, out keyCompatibility);
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion

        #endregion
    }
}
