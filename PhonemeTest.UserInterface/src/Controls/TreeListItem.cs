/*
 * A list row bound to a TreeNode that gives it tree-style keyboard control. Right expands the node
 * or goes to its first child, Left collapses it or goes to the parent, and Add and Subtract expand
 * and collapse it. Focus moves through ChangeFocus. It focuses the node's row when that row
 * exists, or else stores the node in the tree's PendingFocusNode. Keys not handled here go to the
 * ListViewItem base.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JetBrains.Annotations;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class TreeListItem : ListViewItem
    {
        public static readonly DependencyProperty NodeProperty = DependencyProperty.Register(
            "Node", typeof(TreeNode), typeof(TreeListItem),
            new FrameworkPropertyMetadata(null));

        public TreeNode Node
        {
            get { return (TreeNode)GetValue(NodeProperty); }
            set { SetValue(NodeProperty, value); }
        }

        #region overrides

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var node = Node;
            if (node != null)
            {
                switch (e.Key)
                {
                    // Up and Separator leave Handled unset, so they fall through to the base
                    // handling.
                    case Key.Up:
                        break;

                    case Key.Separator:
                        break;

                    case Key.Right:
                        e.Handled = true;
                        // Example: the first Right on a collapsed node expands it and keeps focus
                        // there; a second Right moves to its first child. On an expanded node with
                        // no children, the key is consumed and does nothing.
                        if (!node.IsExpanded)
                        {
                            node.IsExpanded = true;
                            ChangeFocus(node);
                        }
                        else if (node.Children.Count > 0)
                        {
                            ChangeFocus(node.Children[0]);
                        }

                        break;

                    case Key.Left:
                        e.Handled = true;
                        // A node that is not expandable, or is already collapsed, sends focus to
                        // its parent instead.
                        if (node.IsExpanded && node.IsExpandable)
                        {
                            node.IsExpanded = false;
                            ChangeFocus(node);
                        }
                        else
                        {
                            ChangeFocus(node.Parent);
                        }

                        break;

                    // Subtract and Add set expansion without checking IsExpandable, unlike Left.
                    case Key.Subtract:
                        e.Handled = true;
                        node.IsExpanded = false;
                        ChangeFocus(node);
                        break;

                    case Key.Add:
                        e.Handled = true;
                        node.IsExpanded = true;
                        ChangeFocus(node);
                        break;
                }
            }

            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The row may not be generated yet, for example just after expanding. In that case the
        /// node is stored for the tree to focus later.
        /// </summary>
        private static void ChangeFocus([NotNull] TreeNode node)
        {
            var ownerTree = node.Tree;
            if (ownerTree != null)
            {
                var item = ownerTree.ItemContainerGenerator.ContainerFromItem(node) as TreeListItem;
                if (item != null)
                {
                    item.Focus();
                }
                else
                {
                    ownerTree.PendingFocusNode = node;
                }
            }
        }

        #endregion
    }
}
