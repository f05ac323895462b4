#region Imports
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Norlebex.Core;
#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// A node of the <see cref="TreeListView"/>: it wraps one model object (Tag), keeps its child
    /// nodes and its expanded and selected state. The tree's invisible root has no parent and the
    /// level -1, so the model's top-level objects are at level 0.
    /// </summary>
    public class TreeNode : INotifyPropertyChanged
    {
        #region Constants and Fields

        private readonly TreeListView _tree;
        private readonly object _tag;
        private readonly Collection<TreeNode> _children;
        private readonly ReadOnlyCollection<TreeNode> _nodes;

        private TreeNode _parent;
        private INotifyCollectionChanged _childrenSource;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isRelatedSelected;
        private bool _hasChildren;

        #endregion

        #region Constructors and Destructors

        internal TreeNode(TreeListView tree, object tag)
        {
            _tree = Guard.ArgumentNotNull(tree, "tree");
            _tag = tag;
            _children = new NodeCollection(this);
            _nodes = new ReadOnlyCollection<TreeNode>(_children);
        }

        #endregion

        #region Public Properties

        public TreeListView Tree
        {
            get { return _tree; }
        }

        public object Tag
        {
            get { return _tag; }
        }

        public TreeNode Parent
        {
            get { return _parent; }
        }

        public ReadOnlyCollection<TreeNode> Nodes
        {
            get { return _nodes; }
        }

        public int Level
        {
            get { return _parent == null ? -1 : _parent.Level + 1; }
        }

        /// <summary>
        /// The node's place among its siblings, counted from 1 (0 for the root).
        /// </summary>
        public int Position
        {
            get { return _parent == null ? 0 : _parent._children.IndexOf(this) + 1; }
        }

        /// <summary>
        /// Expanding or collapsing goes through the tree, which adds or drops the rows below.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _tree.SetIsExpanded(this, value);
                    PropertyChanged.Notify(this, "IsExpanded");
                    PropertyChanged.Notify(this, "IsExpandable");
                }
            }
        }

        /// <summary>
        /// True while the model reports children that have not been fetched yet, or while child
        /// nodes exist.
        /// </summary>
        public bool IsExpandable
        {
            get { return (HasChildren && !IsExpandedOnce) || _children.Count > 0; }
        }

        public bool HasChildren
        {
            get { return _hasChildren; }
            internal set
            {
                PropertyChanged.ChangeAndNotify(ref _hasChildren, value, this, "HasChildren");
                PropertyChanged.Notify(this, "IsExpandable");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { PropertyChanged.ChangeAndNotify(ref _isSelected, value, this, "IsSelected"); }
        }

        /// <summary>
        /// Marks the partner row of the selection: the patient of a selected session, or the
        /// session that belongs to a selected patient.
        /// </summary>
        public bool IsRelatedSelected
        {
            get { return _isRelatedSelected; }
            set { PropertyChanged.ChangeAndNotify(ref _isRelatedSelected, value, this, "IsRelatedSelected"); }
        }

        /// <summary>
        /// True when the node's row is shown, that is when all its ancestors are expanded. The root
        /// has no ancestors and counts as visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                for (var node = _parent; node != null; node = node._parent)
                {
                    if (!node._isExpanded)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// The descendants that have a row while this node is expanded, in row order.
        /// </summary>
        public IEnumerable<TreeNode> AllVisibleChildren
        {
            get
            {
                if (!_isExpanded)
                {
                    yield break;
                }

                foreach (var child in _children)
                {
                    yield return child;
                    foreach (var descendant in child.AllVisibleChildren)
                    {
                        yield return descendant;
                    }
                }
            }
        }

        public int VisibleChildrenCount
        {
            get
            {
                var count = 0;
                foreach (var node in AllVisibleChildren)
                {
                    count++;
                }

                return count;
            }
        }

        #endregion

        #region Internal Properties

        internal bool IsExpandedOnce { get; set; }

        internal Collection<TreeNode> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// The model's child collection, when it raises change notifications: its changes are
        /// handed to the tree, which updates nodes and rows.
        /// </summary>
        internal INotifyCollectionChanged ChildrenSource
        {
            get { return _childrenSource; }
            set
            {
                if (_childrenSource != null)
                {
                    _childrenSource.CollectionChanged -= OnChildrenSourceChanged;
                }

                _childrenSource = value;

                if (_childrenSource != null)
                {
                    _childrenSource.CollectionChanged += OnChildrenSourceChanged;
                }
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        internal void AssignIsExpanded(bool value)
        {
            _isExpanded = value;
        }

        /// <summary>
        /// Removes the child and stops following the child collections below it; its rows are
        /// dropped by the tree beforehand.
        /// </summary>
        internal void RemoveChildAt(int index)
        {
            var child = _children[index];
            ClearChildrenSource(child);
            _children.RemoveAt(index);
        }

        public override string ToString()
        {
            return _tag != null ? _tag.ToString() : base.ToString();
        }

        private static void ClearChildrenSource(TreeNode node)
        {
            node.ChildrenSource = null;
            foreach (var child in node._children)
            {
                ClearChildrenSource(child);
            }
        }

        private void OnChildrenSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var index = e.NewStartingIndex;
                    foreach (var tag in e.NewItems)
                    {
                        _tree.InsertNewNode(this, tag, index < 0 ? index : index++);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldStartingIndex >= 0 && e.OldStartingIndex < _children.Count)
                    {
                        _tree.RemoveNode(this, e.OldStartingIndex);
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    _tree.ReplaceNode(this, e.NewItems[0], e.NewStartingIndex);
                    break;
                default:
                    _tree.Reset(this);
                    break;
            }

            HasChildren = _children.Count > 0;
        }

        #endregion

        /// <summary>
        /// Child collection that keeps the parent of each node it holds.
        /// </summary>
        private class NodeCollection : Collection<TreeNode>
        {
            private readonly TreeNode _owner;

            public NodeCollection(TreeNode owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, TreeNode item)
            {
                item._parent = _owner;
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, TreeNode item)
            {
                this[index]._parent = null;
                item._parent = _owner;
                base.SetItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                this[index]._parent = null;
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (var item in this)
                {
                    item._parent = null;
                    ClearChildrenSource(item);
                }

                base.ClearItems();
            }
        }
    }
}
