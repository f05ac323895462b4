namespace Norlebex.Core.Presentation.Controls.Workarounds
{
    using System.Windows;

    /// <summary>Provides properties for defining a default instance of a <see cref="ResourceDictionary"/>.</summary>
    public class DefaultDictionaryHelper
    {
        /// <summary>
        /// Inherits lets a dictionary set on an ancestor flow down to its descendants. The default
        /// is null, which means nothing is merged.
        /// </summary>
        public static readonly DependencyProperty DefaultDictionaryProperty = DependencyProperty.RegisterAttached("DefaultDictionary", typeof (ResourceDictionary), typeof (DefaultDictionaryHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetDefaultDictionary(FrameworkElement element, ResourceDictionary value)
        {
            element.SetValue(DefaultDictionaryProperty, value);
        }

        public static ResourceDictionary GetDefaultDictionary(FrameworkElement element)
        {
            return (ResourceDictionary)element.GetValue(DefaultDictionaryProperty);
        }

        /// <summary>
        /// Merges the <see cref="DefaultDictionaryProperty"/> of <paramref name="templatedParent"/> into the resources of <paramref name="template"/>.
        /// </summary>
        /// <param name="templatedParent">The templated parent whose default dictionary is merged.</param>
        /// <param name="template">The template that receives the default dictionary.</param>
        /// <param name="isDefaultDictionaryMerged">Determines whether a default dictionary was added to the merged dictionaries</param>
        internal static void OnValidateTemplatedParent(FrameworkElement templatedParent, FrameworkTemplate template, ref bool isDefaultDictionaryMerged)
        {
            // template must not be null. A null templatedParent is allowed and merges nothing.
            Guard.ArgumentNotNull(template, "template");
            // Once the caller's flag is true, later calls do nothing, so repeated validation never
            // adds the dictionary twice.
            if (isDefaultDictionaryMerged || templatedParent == null) return;

            var defaultDictionary = GetDefaultDictionary(templatedParent);
            if (defaultDictionary != null)
            {
                template.Resources.MergedDictionaries.Add(defaultDictionary);
                // The flag is set only after an actual merge, so a parent with no dictionary
                // leaves later calls free to merge one.
                isDefaultDictionaryMerged = true;
            }
        }
    }
}
