/*
 * A ResourceDictionary that loads each source Uri only once. The first instance given a Uri loads
 * it and registers itself in a static map shared by all instances. Later instances with the same
 * Uri merge that registered instance instead of loading the source again.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Norlebex.Core.Presentation.Controls.Workarounds
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        public static Dictionary<System.Uri, ResourceDictionary> SharedDictionaries = new Dictionary<System.Uri, ResourceDictionary>();

        private Uri _sourceUri;
        public new Uri Source
        {
            get
            {
                return _sourceUri;
            }
            set
            {
                _sourceUri = value;
                if (!SharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    SharedDictionaries.Add(value, this);
                }
                else
                {
                    MergedDictionaries.Add(SharedDictionaries[value]);
                }
            }
        }
    }
}
