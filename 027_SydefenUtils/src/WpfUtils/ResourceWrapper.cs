/*
 * Indexer-based source of localized strings for XAML bindings, looked up per ControlName and key
 * through ResourceCache. Every instance registers itself weakly in a static list; when
 * TranslatorDictionary reports a language change, each live instance raises PropertyChanged with
 * an empty name, which WPF treats as all properties changed, so its indexer bindings are read
 * again.
 */
using System;
using System.Collections.Generic;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using System.Windows;

namespace Sydefen.Utils.WpfUtils
{
  public class ResourceWrapper : BindableObject
  {
        private String _ControlName;
        public String ControlName { get { return _ControlName; } set { _ControlName = value; } }

        /// <summary>
        /// Dead entries are pruned on each construction and on each refresh.
        /// </summary>
        private static readonly List<WeakReference> _Instances = new List<WeakReference>();

        static ResourceWrapper()
        {
            TranslatorDictionary.OnLanguageChanged += RefreshAll;
        }

        private static void RefreshAll(string currentCultureCode)
        {
            // Live instances are gathered under the lock and notified after it is released, so
            // handlers never run while the list is locked.
            List<ResourceWrapper> alive = new List<ResourceWrapper>();
            lock (_Instances)
            {
                _Instances.RemoveAll(w => !w.IsAlive);
                foreach (WeakReference w in _Instances)
                {
                    ResourceWrapper r = w.Target as ResourceWrapper;
                    if (r != null) alive.Add(r);
                }
            }
            foreach (ResourceWrapper r in alive) r.UpdateAllBindings(currentCultureCode);
        }

        public ResourceWrapper()
        {
            // Only a weak reference to this object is kept, so it can be collected while registered
            // for language changes.
            lock (_Instances)
            {
                _Instances.RemoveAll(w => !w.IsAlive);
                _Instances.Add(new WeakReference(this));
            }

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
            OnPropertyChanged(string.Empty);
        }
    }
}
