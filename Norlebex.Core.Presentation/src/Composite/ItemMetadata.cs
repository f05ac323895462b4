using System;

namespace Norlebex.Core.Presentation.Composite
{
    /// <summary>
    /// A view held by a <see cref="Region"/>, with the name it was added under and whether it is active.
    /// </summary>
    public class ItemMetadata
    {
        bool _isActive;

        public ItemMetadata(object item)
        {
            Item = item;
        }

        /// <summary>
        /// Raised when <see cref="IsActive"/> changes.
        /// </summary>
        public event EventHandler IsActiveChanged;

        public object Item { get; private set; }

        public string Name { get; set; }

        public bool IsActive
        {
            get { return _isActive; }
            set { IsActiveChanged.ChangeAndNotify(ref _isActive, value, this); }
        }
    }
}
