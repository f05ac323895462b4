/*
 * A tree list of patients with their sessions as child nodes, which publishes the chosen patient
 * and session through the CurrentSelection dependency property. Whenever the selection changes or
 * a node's children are created, UpdateCurrentSelection clears IsRelatedSelected on the listed
 * items, works out the patient and session from the selected node, and marks the related patient
 * or session node. Selecting a patient also scrolls it into view, focuses its row and expands it.
 * Visible nodes that are added or replaced become selected at once. Columns that use the patient
 * template selector take their binding from that template's TextBlock.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JetBrains.Annotations;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.PatientManagement;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class PatientTreeListView : TreeListView
    {
        /// <summary>
        /// Defaults to null; UpdateCurrentSelection writes null when nothing is selected and a new
        /// PatientSessionSelection otherwise.
        /// </summary>
        public static readonly DependencyProperty CurrentSelectionProperty =
            DependencyProperty.Register("CurrentSelection", typeof(PatientSessionSelection),
                typeof(PatientTreeListView), new FrameworkPropertyMetadata(null));

        public PatientSessionSelection CurrentSelection
        {
            get
            {
                return (PatientSessionSelection)GetValue(CurrentSelectionProperty);
            }
            set
            {
                SetValue(CurrentSelectionProperty, value);
            }
        }

        /// <summary>
        /// Returns the node whose Tag is this envelope, or null for a null envelope or no match.
        /// Only the Tag of each entry in Items is checked, plus the Nodes of collapsed parents that
        /// have children.
        /// </summary>
        public TreeNode GetSessionNode(ISessionEnvelope sessionEnvelope)
        {
            if (sessionEnvelope == null)
            {
                return null;
            }

            foreach (var item in Items)
            {
                var node = item as TreeNode;
                if (node == null)
                {
                    continue;
                }

                // The Nodes of expanded parents are not searched here, so their children match
                // only if they are entries in Items themselves.
                if (node.HasChildren && !node.IsExpanded)
                {
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        var sessionTag = childNode.Tag as ISessionEnvelope;
                        // Both sides are typed as the interface, so this is a reference
                        // comparison: a different object holding equal data does not match.
                        if (sessionTag == null || sessionTag != sessionEnvelope)
                        {
                            continue;
                        }

                        return childNode;
                    }
                }

                var sessionEnvelopeTagOfNode = node.Tag as ISessionEnvelope;
                if (sessionEnvelopeTagOfNode != null && sessionEnvelopeTagOfNode == sessionEnvelope)
                {
                    return node;
                }
            }

            return null;
        }

        protected override void CreateChildrenNodes(TreeNode node)
        {
            // The base runs first so the new child nodes exist when UpdateCurrentSelection looks
            // for the patient's first session node.
            base.CreateChildrenNodes(node);
            UpdateCurrentSelection();
        }

        /// <summary>
        /// For a column whose selector has a patient template, returns the binding of the first
        /// TextBlock.Text found in that template's logical tree. Any missing piece (no selector, no
        /// template, a root that is not a FrameworkElement, no binding) falls back to the base
        /// binding.
        /// </summary>
        protected override Binding GetColumnBinding(GridViewColumnHeader header)
        {
            var sessionTemplateSelector = header.Column.CellTemplateSelector as PatientSessionTemplateSelector;
            if (sessionTemplateSelector != null)
            {
                var sessionDataTemplate = sessionTemplateSelector.PatientTemplate;
                if (sessionDataTemplate != null)
                {
                    // Load an instance of the template's visual tree to read its binding
                    var sessionVisualTree = sessionDataTemplate.LoadContent() as FrameworkElement;
                    if (sessionVisualTree != null)
                    {
                        var bindingExpression = TreeHelper.FindBindingExpression(sessionVisualTree, TextBlock.TextProperty);
                        if (bindingExpression != null)
                        {
                            return bindingExpression.ParentBinding;
                        }
                    }
                }
            }

            return base.GetColumnBinding(header);
        }

        protected override void OnTreeNodeChanged(TreeNodeChangedEventArgs e)
        {
            base.OnTreeNodeChanged(e);

            // Remove, Move and Reset changes only run the base handling.
            if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Replace)
            {
                return;
            }

            // A hidden node is left unselected, so adding a child under a collapsed parent does
            // not change the selection.
            if (e.NodeAdded.IsVisible)
            {
                e.NodeAdded.IsSelected = true;
            }
        }

        /// <summary>
        /// Calling the base last means SelectionChanged handlers already see the updated
        /// CurrentSelection and the expanded patient node.
        /// </summary>
        protected override void OnSelectionChanged([NotNull] SelectionChangedEventArgs e)
        {
            if (SelectedItem != null)
            {
                ScrollIntoView(SelectedItem);

                // for keyboard navigation
                var container = ItemContainerGenerator.ContainerFromItem(SelectedItem) as ListViewItem;
                if (container != null)
                {
                    container.Focus();
                }

                var selectedPatientNode = SelectedNode;
                // Only patient nodes that can expand are opened; selecting a session never changes
                // expansion.
                if (selectedPatientNode != null && selectedPatientNode.Tag is IPatient && selectedPatientNode.IsExpandable)
                {
                    selectedPatientNode.IsExpanded = true;
                }
            }

            UpdateCurrentSelection();

            base.OnSelectionChanged(e);
        }

        protected override void OnMouseDoubleClick([NotNull] System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click that starts on an Image is swallowed and never reaches the base
            // handling.
            if (e.OriginalSource is Image)
            {
                return;
            }

            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Example: selecting session S under patient P (level 1) gives (P, S) and marks P as
        /// related. Selecting P with sessions gives (P, null) and marks the node of P's first
        /// envelope, if GetSessionNode finds it. With no selection, CurrentSelection becomes null.
        /// </summary>
        private void UpdateCurrentSelection()
        {
            foreach (var item in Items)
            {
                var node = item as TreeNode;
                if (node == null)
                {
                    continue;
                }

                // Every flag is reset before one is set again, so at most the one node chosen
                // below stays marked among these items.
                node.IsRelatedSelected = false;
            }

            var selectedNode = SelectedNode;
            if (selectedNode == null)
            {
                CurrentSelection = null;
                return;
            }

            var patient = selectedNode.Tag as IPatient;
            ISessionEnvelope sessionEnvelope = null;

            // Any node below the top level is treated as a session whose Parent holds the patient.
            if (selectedNode.Level > 0)
            {
                // node was a session
                sessionEnvelope = selectedNode.Tag as ISessionEnvelope;
                patient = selectedNode.Parent.Tag as IPatient;

                selectedNode.Parent.IsRelatedSelected = true;
            }
            else if (patient != null && patient.HasSessionEnvelopes)
            {
                // The first session is only highlighted; sessionEnvelope stays null, so
                // CurrentSelection carries the patient alone.
                var sessionEnvelopeToSelect = patient.SessionEnvelopes.First();
                var sessionNode = GetSessionNode(sessionEnvelopeToSelect);
                if (sessionNode != null)
                {
                    sessionNode.IsRelatedSelected = true;
                }
            }

            CurrentSelection = new PatientSessionSelection(patient, sessionEnvelope);
        }
    }
}
