/*
 * Data template counterpart of ControlTemplateWithDefaults: the same base validation, then the
 * helper call with this template's own by-reference flag.
 */
namespace Norlebex.Core.Presentation.Controls.Workarounds {
    using System.Windows;

    public class DataTemplateWithDefaults : DataTemplate {
        private bool _isDefaultDictionaryMerged;

        protected override void ValidateTemplatedParent(FrameworkElement templatedParent) {
            base.ValidateTemplatedParent(templatedParent);
            DefaultDictionaryHelper.OnValidateTemplatedParent(templatedParent, this, ref _isDefaultDictionaryMerged);
        }
    }
}
