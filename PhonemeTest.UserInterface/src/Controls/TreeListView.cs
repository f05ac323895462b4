/*
 * Shows a tree as a flat list. Every visible node is a row in _rows, which is the ItemsSource, and
 * each row is shown in a TreeListItem whose content is the node's Tag. An invisible, expanded root
 * with a null Tag anchors the tree, and setting Model clears it and loads the top level. Children
 * are created from the model on a node's first expansion and reused afterwards, while collapsing
 * only removes rows. The internal insert, replace, remove and reset methods edit a parent's
 * Children and the matching rows together, then raise TreeNodeChanged.
 */
#region Imports
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Norlebex.PhonemeTest.Library.Presentation.Common;
using Norlebex.Core;
#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// The tree list view control.
    /// </summary>
    public class TreeListView : SortingListView
    {
        #region Constants and Fields
        /// <summary>
        /// Changing the model rebuilds the tree from the root through OnTreeModelChanged.
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
           DependencyProperty.Register("Model", typeof(ITreeModel), typeof(TreeListView),
                                       new FrameworkPropertyMetadata(OnTreeModelChanged));

        /// <summary>
        /// Stores all currently visible nodes
        /// </summary>
        private readonly ObservableCollectionAdv<TreeNode> _rows = new ObservableCollectionAdv<TreeNode>();
        /// <summary>
        /// Never added to _rows, so IndexOf(_root) is -1. The methods below special-case it and
        /// place its rows starting at index 0.
        /// </summary>
        private readonly TreeNode _root;

        /// <summary>
        /// Marks that OnSelectionChanged is already syncing node selection.
        /// </summary>
        private readonly UpdatingState _selectionUpdatingState = new UpdatingState();

        #endregion

        #region Constructors and Destructors
        static TreeListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListView),
                new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        public TreeListView()
        {
            // The root starts expanded so its children get rows as soon as they are created.
            _root = new TreeNode(this, null)
            {
                IsExpanded = true
            };
            // The items are TreeNode objects, not model items.
            ItemsSource = _rows;
            ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
        }

        #endregion

        #region Public Properties

        public ITreeModel Model
        {
            get
            {
                return (ITreeModel)GetValue(ModelProperty);
            }

            set
            {
                SetValue(ModelProperty, value);
            }
        }

        private static void OnTreeModelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TreeListView;
            if (control != null)
            {
                // Nodes and rows are both cleared before reloading. With a null Model, GetChildren
                // returns null and the list stays empty.
                control._root.Children.Clear();
                control._rows.Clear();
                control.CreateChildrenNodes(control._root);
            }
        }

        public ReadOnlyCollection<TreeNode> Nodes
        {
            get
            {
                return this._root.Nodes;
            }
        }

        public TreeNode PendingFocusNode
        {
            get;
            set;
        }

        public TreeNode SelectedNode
        {
            get
            {
                if (SelectedItems.Count > 0)
                {
                    return SelectedItems[0] as TreeNode;
                }

                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The first expansion loads children from the model. Later expansions reuse the existing
        /// child nodes and only insert their rows.
        /// </summary>
        internal void SetIsExpanded(TreeNode node, bool value)
        {
            if (value)
            {
                // expand node
                if (!node.IsExpandedOnce)
                {
                    node.IsExpandedOnce = true;
                    node.AssignIsExpanded(true);
                    CreateChildrenNodes(node);
                }
                else
                {
                    node.AssignIsExpanded(true);
                    CreateChildrenRows(node);
                }
            }
            else
            {
                // collapse tree
                DropChildrenRows(node, false);
                // The descendants' rows were dropped above, while the node's own row stays. Child
                // nodes remain for the next expansion.
                node.AssignIsExpanded(false);
            }
        }

        internal void SelectNode(TreeNode node)
        {
            // A null node, or one without a row, gives -1, which clears the selection.
            SelectedIndex = node != null ? _rows.IndexOf(node) : -1;
        }

        internal void Reset(TreeNode parent)
        {
            // Each child is removed together with all its rows before the model is asked again, so
            // no stale rows remain.
            while (parent.Children.Count != 0)
            {
                TreeNode node = parent.Children[0];
                DropChildrenRows(node, true);
                parent.RemoveChildAt(0);
            }

            CreateChildrenNodes(parent);
            NotifyTreeNodeChanged(parent, parent, NotifyCollectionChangedAction.Reset);
        }

        internal void InsertNewNode(TreeNode parent, object tag, int index)
        {
            var node = new TreeNode(this, tag);
            // An index outside the children range appends the node, and index is set to its final
            // position for the sibling lookup.
            if ((index >= 0) && (index < parent.Children.Count))
            {
                parent.Children.Insert(index, node);
            }
            else
            {
                index = parent.Children.Count;
                parent.Children.Add(node);
            }

            // A hidden or collapsed parent receives the child node but no row.
            if (parent.IsVisible && parent.IsExpanded)
            {
                // Row position comes from the previous sibling and its visible descendants, else
                // from the next sibling's row, else it is right after the parent. Example: a
                // previous sibling at row 4 with 2 visible descendants gives pos 6, so the node is
                // inserted at 7. For the root as parent IndexOf is -1, so a sole child lands at
                // row 0.
                int pos;
                // ElementAtOrDefault returns null for index -1 or past the end, so the first and
                // last positions fall through to the next case.
                TreeNode sibling = parent.Children.ElementAtOrDefault(index - 1);
                if (sibling != null)
                {
                    pos = _rows.IndexOf(sibling) + sibling.VisibleChildrenCount;
                }
                else
                {
                    sibling = parent.Children.ElementAtOrDefault(index + 1);
                    if (sibling != null)
                    {
                        pos = _rows.IndexOf(sibling) - 1;
                    }
                    else
                    {
                        pos = _rows.IndexOf(parent);
                    }
                }

                _rows.Insert(pos + 1, node);
            }

            node.HasChildren = HasChildren(node);

            NotifyTreeNodeChanged(node, null, NotifyCollectionChangedAction.Add);
        }

        internal void ReplaceNode(TreeNode parent, object tag, int index)
        {
            // Expanded state, selection and row position are read before the old node's rows are
            // removed.
            TreeNode oldNode = parent.Children[index];
            bool expanded = oldNode.IsExpanded;
            bool selected = oldNode.IsSelected;
            int pos = _rows.IndexOf(oldNode);

            DropChildrenRows(oldNode, true);

            parent.RemoveChildAt(index);
            var node = new TreeNode(this, tag);
            parent.Children.Insert(index, node);
            // A negative pos means the old node had no row, so the new node gets none either.
            if (pos >= 0)
            {
                _rows.Insert(pos, node);
            }

            node.HasChildren = HasChildren(node);
            // Re-expanding goes through SetIsExpanded, which loads or inserts the children of the
            // new node.
            if (expanded)
            {
                SetIsExpanded(node, true);
            }

            if (selected)
            {
                SelectNode(node);
            }

            NotifyTreeNodeChanged(node, oldNode, NotifyCollectionChangedAction.Replace);
        }

        internal void RemoveNode(TreeNode parent, int index)
        {
            TreeNode node = parent.Children[index];
            // removeParent true drops the node's own row together with its visible descendants.
            DropChildrenRows(node, true);
            parent.RemoveChildAt(index);

            NotifyTreeNodeChanged(null, node, NotifyCollectionChangedAction.Remove);
        }

        #endregion

        #region Events

        /// <summary>
        /// tree node changed handler - use to access tree node changes
        /// </summary>
        public EventHandler<TreeNodeChangedEventArgs> TreeNodeChanged;

        protected virtual void OnTreeNodeChanged(TreeNodeChangedEventArgs e)
        {
            TreeNodeChanged.Notify(this, e);
        }

        #endregion

        #region Event Handlers

        protected virtual void CreateChildrenNodes(TreeNode node)
        {
            IEnumerable children = GetChildren(node);
            if (children != null)
            {
                // Taken before any children are added. It is -1 for the root or for a node without
                // a row.
                int nodeIndex = _rows.IndexOf(node);

                // Keeps the children collection when it raises change notifications; otherwise
                // null is stored.
                node.ChildrenSource = children as INotifyCollectionChanged;

                foreach (object childTag in children)
                {
                    var childNode = new TreeNode(this, childTag);
                    childNode.HasChildren = HasChildren(childNode);
                    node.Children.Add(childNode);
                }

                // Rows are added only for an expanded node that has a row or is the root.
                // Otherwise the nodes exist without rows until expansion.
                if (node.IsExpanded && (nodeIndex >= 0 || node == _root))
                {
                    _rows.InsertRange(nodeIndex + 1, node.Children.ToArray());
                }
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var containerElement = element as TreeListItem;
            var treeNode = item as TreeNode;
            if (containerElement != null && treeNode != null)
            {
                containerElement.Node = treeNode;
                // The container gets the TreeNode, while its content is the model item (Tag), so
                // item templates bind to the model object.
                base.PrepareContainerForItemOverride(element, treeNode.Tag);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Nested calls that arrive while nodes are being updated return at once, so the node
            // sync runs once per outer change.
            if (_selectionUpdatingState.IsUpdating)
            {
                return;
            }

            using (_selectionUpdatingState.MarkAsUpdating())
            {
                base.OnSelectionChanged(e);
                if (e.RemovedItems != null)
                {
                    foreach (TreeNode node in e.RemovedItems)
                    {
                        node.IsSelected = false;
                    }
                }

                if (e.AddedItems != null)
                {
                    foreach (TreeNode node in e.AddedItems)
                    {
                        node.IsSelected = true;
                    }
                }
            }
        }

        #endregion

        private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            // Focus waits until containers exist for the current rows. The pending node is cleared
            // even when no container is found, so the request is not retried.
            if (this.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                if (this.PendingFocusNode != null)
                {
                    var treeListItem =
                        this.ItemContainerGenerator.ContainerFromItem(this.PendingFocusNode) as TreeListItem;

                    if (treeListItem != null)
                    {
                        treeListItem.Focus();
                    }

                    this.PendingFocusNode = null;
                }
            }
        }

        private void CreateChildrenRows(TreeNode node)
        {
            int nodeIndex = _rows.IndexOf(node);
            // Only a node that has a row, or the root, gets child rows. Those rows start right
            // after the node.
            if (nodeIndex >= 0 || node == _root)
            {
                TreeNode[] children = node.AllVisibleChildren.ToArray();
                _rows.InsertRange(nodeIndex + 1, children);
            }
        }

        protected virtual IEnumerable GetChildren(TreeNode parent)
        {
            if (Model != null)
            {
                return Model.GetChildren(parent.Tag);
            }

            return null;
        }

        protected virtual bool HasChildren(TreeNode parent)
        {
            // The root always reports children so it can always be expanded and loaded.
            if (parent == _root)
            {
                return true;
            }

            return Model != null && Model.HasChildren(parent.Tag);
        }

        private void NotifyTreeNodeChanged(TreeNode nodeAdded, TreeNode nodeDeleted,
            NotifyCollectionChangedAction action)
        {
            OnTreeNodeChanged(new TreeNodeChangedEventArgs(nodeAdded, nodeDeleted, action));
        }

        private void DropChildrenRows(TreeNode node, bool removeParent)
        {
            // Example: a node at row 3 with 5 visible descendants. Collapse (removeParent false)
            // removes rows 4 to 8, and removal removes rows 3 to 8. Ranges of 50 or more rows go
            // out as one Reset through ObservableCollectionAdv.
            int nodeIndex = _rows.IndexOf(node);
            if (nodeIndex >= 0 || node == _root)
            {
                int count = node.VisibleChildrenCount;
                if (removeParent)
                {
                    count++;
                }
                else
                {
                    nodeIndex++;
                }

                _rows.RemoveRange(nodeIndex, count);
            }
        }
    }
}
