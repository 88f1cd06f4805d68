using System;
using System.Collections.Generic;
using Sydefen.Definitions;

namespace Sydefen.Components.Resources
{
    /// <summary>
    /// Process-wide cache of translation dictionaries keyed by component name; each component's XML
    /// is parsed once until Reload clears it.
    /// </summary>
    public class ResourceCache
    {
        private static ResourceCache _resourceCache;
        private readonly Dictionary<string, Dictionary<string, string>> _cache = new Dictionary<string, Dictionary<string, string>>();

        private ResourceCache() { }

        public static ResourceCache Instance
        {
            get
            {
                // Lazy creation without locking; the instance and its dictionary assume
                // single-threaded access.
                if(_resourceCache == null)
                {
                    _resourceCache = new ResourceCache();
                }

                return _resourceCache;
            }
        }

        public Dictionary<string, string> GetTranslationDictionary(string componentName)
        {
            // A missing component is parsed on first request; the parsed dictionary, even if
            // empty, is stored and reused.
            if(!_cache.ContainsKey(componentName))
            {
                _cache.Add(componentName, TranslatorDictionary.GetTranslationDictionaryFromXML(componentName));
            }

            return _cache[componentName];
        }

        /// <summary>
        /// Resourcen-Cache löschen und im Anschluss vollständig neu laden
        /// Grund: manche Controls können die ausgelagerten Variablen zum Loadingtine noch nicht holen (Combobox ItemsSource hot NullRef bei Translator.GetVariable)
        /// </summary>
        public void Reload()
        {
            // Only clears the cache; entries are rebuilt lazily on the next lookup, using the
            // culture code current at that time.
            try { _cache.Clear(); }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Get the Language-Text for a TextKey
        /// </summary>
        /// <param name="componentName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public string GetString(string componentName, string keyName)
        {
            try
            {
                var dictionary = GetTranslationDictionary(componentName);
                if(dictionary.ContainsKey(keyName))
                {
                    return dictionary[keyName];
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // An unknown key or a failed load returns the key itself, so callers always get a
            // non-null string when keyName is not null.
            return keyName;
        }
    }
}
