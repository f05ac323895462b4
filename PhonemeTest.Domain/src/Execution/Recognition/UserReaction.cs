using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// Represents a user reaction
    /// </summary>
    [ModelNode]
    public partial class UserReaction : EntityBase, IUserReaction
    {
        [ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
        private LogatomeType? _logatomeType;

        [ModelNodeProperty(Id = 1)]
        private int _reactionDelay;

        [ModelNodeProperty(Id = 2)]
        private int _presentationsCount;

        private IRecognitionItem _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserReaction"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="logatomeType">Type of the logatome.</param>
        /// <param name="reactionDelay">The reaction delay.</param>
        /// <param name="presentationsCount">The presentations count.</param>
        public UserReaction(IRecognitionItem parent, LogatomeType? logatomeType,
            int reactionDelay, int presentationsCount)
            : this(parent)
        {
            _logatomeType = logatomeType;
            _reactionDelay = reactionDelay;
            _presentationsCount = presentationsCount;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserReaction"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public UserReaction(IRecognitionItem parent)
        {
            Guard.ArgumentNotNull(parent, "parent");
            SetParent(parent);
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        internal void SetParent(IRecognitionItem parent)
        {
            // A parent may be set once; passing null is always allowed, which detaches it so a new
            // parent can follow.
            if (_parent != null && parent != null)
            {
                throw new System.InvalidOperationException("Parent has already been set");
            }

            _parent = parent;
        }

        /// <summary>
        /// Gets the type of the logatome.
        /// </summary>
        /// <value>
        /// The type of the logatome.
        /// </value>
        public LogatomeType? LogatomeType
        {
            get { return _logatomeType; }
        }

        /// <summary>
        /// Gets the reaction delay.
        /// </summary>
        /// <value>
        /// The reaction delay.
        /// </value>
        public int ReactionDelay
        {
            get { return _reactionDelay; }
        }

        /// <summary>
        /// Gets the presentations count.
        /// </summary>
        /// <value>
        /// The presentations count.
        /// </value>
        public int PresentationsCount
        {
            get { return _presentationsCount; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is correct.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is correct; otherwise, <c>false</c>.
        /// </value>
        public bool IsCorrect
        {
            get
            {
                // A null response type (no answer given) always counts as wrong.
                if (LogatomeType == null)
                {
                    return false;
                }

                // Correct when the response matches the base logatome of the parent trial, so a
                // variant of a logatome counts as correct if its base was answered. Needs a
                // parent; instances from the parameterless constructor have none until SetParent
                // is called.
                return _parent.LogatomeType.GetBaseLogatome() == LogatomeType.Value;
            }
        }

        /// <summary>
        /// Used by deserialization; the parent is not restored by ReadXml and must be supplied
        /// through SetParent before IsCorrect is read.
        /// </summary>
        internal UserReaction()
        {
        }

        public override void ReadXml(System.Xml.XmlReader r)
        {
            // Read order must match the write order in WriteXml.
            r.ReadEnumProperty(__logatomeTypePropertyName, ref _logatomeType);
            r.ReadPrimitiveValueProperty(__reactionDelayPropertyName, ref _reactionDelay);
            r.ReadPrimitiveValueProperty(__presentationsCountPropertyName, ref _presentationsCount);
        }

        public override void WriteXml(System.Xml.XmlWriter w)
        {
            w.WriteEnumProperty(__logatomeTypePropertyName, _logatomeType);
            w.WritePrimitiveValueProperty(__reactionDelayPropertyName, _reactionDelay);
            w.WritePrimitiveValueProperty(__presentationsCountPropertyName, _presentationsCount);
        }
    }
}
