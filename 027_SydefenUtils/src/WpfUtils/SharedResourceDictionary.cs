/*
 * Resource dictionary that loads each source URI only once: the first instance given a URI loads
 * it and registers itself, and later instances merge that registered dictionary instead of loading
 * another copy.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Sydefen.Utils.WpfUtils
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Dictionary of all shared dictionaries. Needed to update shared dictionaries of instances
        /// </summary>
        public static Dictionary<Uri, ResourceDictionary> _SharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri _SourceUri;
        public string SourceString
        {
            set
            {
                // The registry key is the URI built from this string, so two differently written
                // paths to one file count as separate entries.
                this._SourceUri = new Uri(value, UriKind.RelativeOrAbsolute);
                if (!_SharedDictionaries.ContainsKey(_SourceUri))
                {
                    this.Source = _SourceUri;
                    _SharedDictionaries.Add(_SourceUri, this);
                }
                else
                {
                    MergedDictionaries.Add(_SharedDictionaries[_SourceUri]);
                }
            }
        }
    }
}
