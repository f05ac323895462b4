/*
 * Content control with three extra content slots, for patient, hearing instrument and navigation
 * content, plus flags for maximizing content and for showing the navigation and hearing instrument
 * areas. Each slot's change callback takes the old value out of the control's logical tree and
 * adds the new one. LogicalChildren reports the three slot values after the base children, so the
 * extra content takes part in logical-tree walks such as resource lookup. The three bool flags are
 * only stored; no code in this class reads them.
 */
#region Imports
using System.Collections;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class PhonemeTestWizardControl : ContentControl
    {
        #region PatientContentProperty

        /// <summary>
        /// Setting this value through SetValue runs OnPatientContentChanged, which keeps the
        /// logical tree in step with the slot.
        /// </summary>
        public static readonly DependencyProperty PatientContentProperty =
            DependencyProperty.Register(
                "PatientContent",
                typeof(object),
                typeof(PhonemeTestWizardControl),
                new FrameworkPropertyMetadata(null, OnPatientContentChanged));
        
        /// <summary>
        /// The old value leaves the logical tree before the new one joins. Null values are skipped,
        /// so clearing the slot only removes the old child.
        /// </summary>
        private static void OnPatientContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var wizard = sender as PhonemeTestWizardControl;
            if (wizard == null)
            {
                return;
            }

            if (e.OldValue != null)
            {
                wizard.RemoveLogicalChild(e.OldValue);
            }

            if (e.NewValue != null)
            {
                wizard.AddLogicalChild(e.NewValue);
            }
        }

        /// <summary>
        /// Plain wrapper over PatientContentProperty. Assigning it triggers the logical-tree update
        /// in the callback.
        /// </summary>
        public object PatientContent
        {
            get { return GetValue(PatientContentProperty); }
            set { SetValue(PatientContentProperty, value); }
        }

        #endregion
        
        #region HearingInstrumentContentProperty

        public static readonly DependencyProperty HearingInstrumentContentProperty =
            DependencyProperty.Register(
                "HearingInstrumentContent",
                typeof(object),
                typeof(PhonemeTestWizardControl),
                new FrameworkPropertyMetadata(null, OnHearingInstrumentContentChanged));
        
        /// <summary>
        /// Same logical-tree update as OnPatientContentChanged, applied to the hearing instrument
        /// slot.
        /// </summary>
        private static void OnHearingInstrumentContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var wizard = sender as PhonemeTestWizardControl;
            if (wizard == null)
            {
                return;
            }
            
            if (e.OldValue != null)
            {
                wizard.RemoveLogicalChild(e.OldValue);
            }
            
            if (e.NewValue != null)
            {
                wizard.AddLogicalChild(e.NewValue);
            }
        }

        public object HearingInstrumentContent
        {
            get { return GetValue(HearingInstrumentContentProperty); }
            set { SetValue(HearingInstrumentContentProperty, value); }
        }

        #endregion
        
        #region NavigationContentProperty

        public static readonly DependencyProperty NavigationContentProperty =
            DependencyProperty.Register(
                "NavigationContent",
                typeof(object),
                typeof(PhonemeTestWizardControl),
                new FrameworkPropertyMetadata(null, OnNavigationContentChanged));
        
        /// <summary>
        /// Same logical-tree update as OnPatientContentChanged, applied to the navigation slot.
        /// </summary>
        private static void OnNavigationContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var wizard = sender as PhonemeTestWizardControl;
            if (wizard == null)
            {
                return;
            }
            
            if (e.OldValue != null)
            {
                wizard.RemoveLogicalChild(e.OldValue);
            }
            
            if (e.NewValue != null)
            {
                wizard.AddLogicalChild(e.NewValue);
            }
        }

        public object NavigationContent
        {
            get { return GetValue(NavigationContentProperty); }
            set { SetValue(NavigationContentProperty, value); }
        }

        #endregion
        
        #region IsContentMaximizedProperty

        /// <summary>
        /// Defaults to false. The two visibility flags below default to true, so both areas show
        /// unless they are turned off.
        /// </summary>
        public static readonly DependencyProperty IsContentMaximizedProperty =
            DependencyProperty.Register(
                "IsContentMaximized",
                typeof(bool),
                typeof(PhonemeTestWizardControl),
                new FrameworkPropertyMetadata(false));

        public bool IsContentMaximized
        {
            get { return (bool)GetValue(IsContentMaximizedProperty); }
            set { SetValue(IsContentMaximizedProperty, value); }
        }

        #endregion
        
        #region IsNavigationContentVisibleProperty

        public static readonly DependencyProperty IsNavigationContentVisibleProperty =
            DependencyProperty.Register(
                "IsNavigationContentVisible",
                typeof(bool),
                typeof(PhonemeTestWizardControl),
                new FrameworkPropertyMetadata(true));

        public bool IsNavigationContentVisible
        {
            get { return (bool)GetValue(IsNavigationContentVisibleProperty); }
            set { SetValue(IsNavigationContentVisibleProperty, value); }
        }

        #endregion

        #region IsHearingInstrumentContentVisibleProperty

        public static readonly DependencyProperty IsHearingInstrumentContentVisibleProperty =
            DependencyProperty.Register(
                "IsHearingInstrumentContentVisible",
                typeof(bool),
                typeof(PhonemeTestWizardControl),
                new FrameworkPropertyMetadata(true));

        public bool IsHearingInstrumentContentVisible
        {
            get { return (bool)GetValue(IsHearingInstrumentContentVisibleProperty); }
            set { SetValue(IsHearingInstrumentContentVisibleProperty, value); }
        }

        #endregion

        #region LogicalChildren

        /// <summary>
        /// Enumerates lazily: the base children come first, then the three slot values in a fixed
        /// order. Each slot value is read only when the enumerator reaches it.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                IEnumerator baseEnumerator = GetLogicalChildren();

                if (baseEnumerator != null)
                {
                    while (baseEnumerator.MoveNext())
                    {
                        yield return baseEnumerator.Current;
                    }
                }

                yield return PatientContent;
                yield return HearingInstrumentContent;
                yield return NavigationContent;
            }
        }
        
        /// <summary>
        /// Base access happens in this helper because reading base members inside an iterator block
        /// is not verifiable in C#.
        /// </summary>
        private IEnumerator GetLogicalChildren()
        {
            return base.LogicalChildren;
        }

        #endregion
    }
}
