/*
 * Carries a tree change to event handlers: the node added, the node deleted and the collection
 * action, each set once in the constructor and read-only afterwards.
 */
using System;
using System.Collections.Specialized;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class TreeNodeChangedEventArgs : EventArgs
    {
        public TreeNodeChangedEventArgs(TreeNode nodeAdded, TreeNode nodeDeleted, NotifyCollectionChangedAction action)
        {
            NodeAdded = nodeAdded;
            NodeDeleted = nodeDeleted;
            Action = action;
        }

        public TreeNode NodeAdded { get; private set; }
        public TreeNode NodeDeleted { get; private set; }
        public NotifyCollectionChangedAction Action { get; private set; }
    }
}
