/*
 * A ContentPresenter that, once initialized, takes the default ResourceDictionary set on or
 * inherited by its parent and merges it into its own resources. If its content is a
 * FrameworkElement, the dictionary is merged into that element's resources as well. Nothing
 * happens when the parent is not a FrameworkElement or has no default dictionary.
 */
namespace Norlebex.Core.Presentation.Controls.Workarounds
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class ContentPresenterWithDefaults : ContentPresenter
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            var defaultOwner = Parent as FrameworkElement;
            if (defaultOwner != null)
            {
                var defaultDictionary = DefaultDictionaryHelper.GetDefaultDictionary(defaultOwner);
                if (defaultDictionary != null)
                {
                    Resources.MergedDictionaries.Add(defaultDictionary);
                    var element = Content as FrameworkElement;
                    if (element != null)
                    {
                        element.Resources.MergedDictionaries.Add(defaultDictionary);
                    }
                }
            }
        }
    }
}
