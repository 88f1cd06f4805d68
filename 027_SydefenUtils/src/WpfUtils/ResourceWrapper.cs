using System;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using System.Windows;

namespace Sydefen.Utils.WpfUtils
{
  /// <summary>
  /// Indexer source for translated texts of one control, refreshed on language change.
  /// </summary>
  public class ResourceWrapper : BindableObject
  {
        private String _ControlName;
        public String ControlName { get { return _ControlName; } set { _ControlName = value; } }

        public ResourceWrapper()
        {
            // The static event holds a reference to this object, so the finalizer cannot run while
            // subscribed.
            TranslatorDictionary.OnLanguageChanged += this.UpdateAllBindings;

        }
        ~ResourceWrapper()
        {
            TranslatorDictionary.OnLanguageChanged -= this.UpdateAllBindings;
        }
        public String this[String key]
        {
            get
            {
                return ResourceCache.Instance.GetString(ControlName, key);
            }
        }

        public void UpdateAllBindings(string currentCultureCode)
        {
            // An empty property name tells bindings that all properties changed, which re-reads
            // every indexer value.
            OnPropertyChanged(string.Empty);
        }
    }
}
