/*
 * Control template that, after base validation of each templated parent, hands the parent, itself
 * and a by-reference flag to DefaultDictionaryHelper, so the helper's change to the flag persists
 * for later parents of this template.
 */
namespace Norlebex.Core.Presentation.Controls.Workarounds {
    using System.Windows;
    using System.Windows.Controls;

    public class ControlTemplateWithDefaults : ControlTemplate {
        private bool _isDefaultDictionaryMerged;

        protected override void ValidateTemplatedParent(FrameworkElement templatedParent) {
            base.ValidateTemplatedParent(templatedParent);
            DefaultDictionaryHelper.OnValidateTemplatedParent(templatedParent, this, ref _isDefaultDictionaryMerged);
        }
    }
}
