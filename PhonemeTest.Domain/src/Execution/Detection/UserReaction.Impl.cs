/*
 * Holds one stored reaction to a detection item: whether it was detected, the reaction delay and
 * the presentation count, tied to the item that owns it. The owner is checked for null when the
 * reaction is built and can be assigned only once while it is set.
 */
using System;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public partial class UserReaction : EntityBase, IUserReaction
    {
        [ModelNodeProperty(Id = 0)]
        private bool _isDetected;
        [ModelNodeProperty(Id = 1)]
        private int _reactionDelay;
        [ModelNodeProperty(Id = 2)]
        private int _presentationsCount;
        private IDetectionItem _parent;

        public UserReaction(IDetectionItem parent, bool isDetected, int reactionDelay, int presentationsCount)
            : this(parent)
        {
            _isDetected = isDetected;
            _reactionDelay = reactionDelay;
            _presentationsCount = presentationsCount;
        }

        /// <summary>
        /// Leaves the reaction fields at false and zero.
        /// </summary>
        public UserReaction(IDetectionItem parent)
        {
            Guard.ArgumentNotNull(parent, nameof(parent));
            SetParent(parent);
        }

        internal void SetParent(IDetectionItem parent)
        {
            // Only a second non-null parent throws. Passing null clears the parent, after which a
            // new one may be set.
            if (_parent != null && parent != null)
                throw new InvalidOperationException("Parent has already been set");

            _parent = parent;
        }

        public bool IsDetected => _isDetected;

        public int ReactionDelay => _reactionDelay;

        public int PresentationsCount => _presentationsCount;
    }
}
