using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Norlebex.PhonemeTest.UserInterface.Controls.Workarounds
{
    /// <summary>
    /// A data template with the ability to copy the defaults
    /// for a copmonents styles, it works on bsee of ordering and 
    /// is a workaround ( until a better way to the original styles works)
    /// </summary>
    public class DataTemplateWithDefaults : DataTemplate
    {
        /// <summary>
        /// Shared by every template instance. It is set once by Initialize and merged into each new
        /// template.
        /// </summary>
        private static ResourceDictionary _resourceDictionary;

        /// <summary>
        /// Initialize must run before the first template is created, because the constructor merges
        /// whatever dictionary is stored.
        /// </summary>
        public DataTemplateWithDefaults()
        {
            //
            // Since this has to be the first thing evaluated we do this in there,
            // rather than in DependencyPropertyChanged.
            //
            Resources.MergedDictionaries.Add(_resourceDictionary);
        }

        public static void Initialize(Uri uri)
        {
            // Only the first call takes effect. Later calls with a different uri are ignored.
            if (_resourceDictionary == null)
            {
                _resourceDictionary = new ResourceDictionary() { Source = uri };
            }
        }
    }
}
