using System;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.Controls.Workarounds
{
    /// <summary>
    /// ItemsPresenter can not find the default DataTemplate in the Merged Dictionaries which are passed from the ViewModel.
    /// This is a workaround to make it work.
    /// </summary>
    public class ItemsPresenterWithDefaults : ItemsPresenter
    {
        protected override void OnInitialized(EventArgs e)
        {
            // Base runs first, so Initialized handlers run before the default dictionary is
            // merged.
            base.OnInitialized(e);

            // Applies only when the logical parent is a FrameworkElement. The merge happens once,
            // so later changes to the parent's default dictionary are not picked up.
            var frameworkElement = Parent as FrameworkElement;
            if (frameworkElement != null)
            {
                var defDict = DefaultDictionaryHelper.GetDefaultDictionary(frameworkElement);
                if (defDict != null)
                {
                    Resources.MergedDictionaries.Add(defDict);
                }
            }
        }
    }
}
