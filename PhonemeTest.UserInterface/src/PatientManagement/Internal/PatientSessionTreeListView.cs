/*
 * Tree list of patients and their sessions that keeps two bindable properties,
 * CurrentSelectedPatient and CurrentSelectedSession, in step with the selected node. Selecting a
 * patient node expands it. If that patient differs from the current one, its last session is
 * picked and that node is selected and scrolled into view. Selecting a session node copies its
 * parent patient and the session into the properties. Setting CurrentSelectedSession from outside
 * selects the matching node.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Controls;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Internal
{
    public class PatientSessionTreeListView : TreeListView
    {
        /// <summary>
        /// Has no change callback; it is only written by this control's selection handling or by a
        /// binding.
        /// </summary>
        public static readonly DependencyProperty CurrentSelectedPatientProperty = DependencyProperty.Register("CurrentSelectedPatient",
            typeof(IPatient),
            typeof(PatientSessionTreeListView),
            new PropertyMetadata(null));

        public IPatient CurrentSelectedPatient
        {
            get { return (IPatient)GetValue(CurrentSelectedPatientProperty); }
            set { SetValue(CurrentSelectedPatientProperty, value); }
        }

        /// <summary>
        /// Unlike the patient property, this registers a change callback, so every assignment that
        /// changes the value also moves the tree selection.
        /// </summary>
        public static readonly DependencyProperty CurrentSelectedSessionProperty = DependencyProperty.Register("CurrentSelectedSession",
            typeof(ISessionEnvelope),
            typeof(PatientSessionTreeListView),
            new PropertyMetadata(OnCurrentSelectedSessionChanged));

        private static void OnCurrentSelectedSessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PatientSessionTreeListView)d).OnCurrentSelectedSessionChanged();
        }

        private void OnCurrentSelectedSessionChanged()
        {
            // A session with no matching node yields null, and SelectNode receives null.
            SelectNode(GetSessionNode(CurrentSelectedSession));
        }

        public ISessionEnvelope CurrentSelectedSession
        {
            get { return (ISessionEnvelope)GetValue(CurrentSelectedSessionProperty); }
            set { SetValue(CurrentSelectedSessionProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Nothing is updated when the selection is cleared.
            if (SelectedNode != null)
            {
                // Expand selected patient to show associated sessions
                if (SelectedNode.Tag is IPatient)
                {
                    SelectedNode.IsExpanded = true;
                }
                UpdateCurrentSelection();
            }

            base.OnSelectionChanged(e);
        }

        private void UpdateCurrentSelection()
        {
            // Level 0 is a patient row; deeper rows are sessions.
            if (SelectedNode.Level > 0)
            {
                SetCurrentsWithSelectedSession();
            }
            else
            {
                SetCurrentsWithSelectedPatient();
            }
        }

        private void SetCurrentsWithSelectedPatient()
        {
            var patient = (IPatient)SelectedNode.Tag;

            // Reselecting the same patient (by Id) leaves the current session untouched.
            if (CurrentSelectedPatient == null || patient.Id != CurrentSelectedPatient.Id)
            {
                // The session is assigned before the patient, and its change callback already
                // selects that session's node; a patient without sessions gets null.
                CurrentSelectedSession = patient.SessionEnvelopes.LastOrDefault();
                CurrentSelectedPatient = patient;
                var node = GetSessionNode(CurrentSelectedSession);
                SelectNode(node);
                this.ScrollIntoView(node);
            }
        }

        private void SetCurrentsWithSelectedSession()
        {
            // A session node's parent is expected to be its patient node.
            CurrentSelectedPatient = SelectedNode.Parent.Tag as IPatient;
            CurrentSelectedSession = SelectedNode.Tag as ISessionEnvelope;
        }

        /// <summary>
        /// Scans the top-level items. For a collapsed patient with children, it searches that
        /// patient's child nodes. Any item whose own Tag is the session, such as a row shown under
        /// an expanded patient, is returned directly. Matching uses reference equality.
        /// </summary>
        private TreeNode GetSessionNode(ISessionEnvelope sessionEnvelope)
        {
            if (sessionEnvelope == null)
            {
                return null;
            }

            foreach (var item in Items)
            {
                var patientNode = item as TreeNode;
                if (patientNode != null)
                {
                    if (patientNode.HasChildren && !patientNode.IsExpanded)
                    {
                        foreach (var node in patientNode.Nodes)
                        {
                            var currentItem = node.Tag as ISessionEnvelope;
                            if (currentItem != null)
                            {
                                if (currentItem == sessionEnvelope)
                                {
                                    return node;
                                }
                            }
                        }
                    }

                    // This check covers session rows in Items, which the collapsed-only child
                    // search above skips.
                    var session = patientNode.Tag as ISessionEnvelope;
                    if (session != null)
                    {
                        if (session == sessionEnvelope)
                        {
                            return patientNode;
                        }
                    }

                }
            }

            return null;
        }
    }
}
