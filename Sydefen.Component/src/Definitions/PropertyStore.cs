using System;
using System.Collections.Generic;
using Sydefen.Definitions;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// The registered properties of a component or of a view model: by name, the type, flags and
    /// current value of each, safe to use from several threads.
    /// </summary>
    internal class PropertyStore
    {
        #region Nested types
        /// <summary>
        /// One registered property: its type, flags and current value.
        /// </summary>
        private class PropertyEntry
        {
            public Type Type;
            public ushort Flags;
            public object Value;
        }
        #endregion Nested types

        #region Attributes
        private readonly Dictionary<string, PropertyEntry> _Properties = new Dictionary<string, PropertyEntry>();
        private readonly object _PropertyLock = new object();
        #endregion Attributes

        #region Methods
        /// <summary>
        /// Registers a property with its type, flags and default value. Registering a name again
        /// replaces type and flags and resets the value to the new default.
        /// </summary>
        public void Add(string name, Type type, ushort flags, object defaultValue)
        {
            lock (_PropertyLock)
            {
                _Properties[name] = new PropertyEntry { Type = type, Flags = flags, Value = defaultValue };
            }
        }

        /// <summary>
        /// The current value of a property; null, traced with the owner's type, for a name that
        /// was never registered.
        /// </summary>
        public object GetValue(string name, object owner)
        {
            lock (_PropertyLock)
            {
                PropertyEntry entry;
                if (_Properties.TryGetValue(name, out entry))
                {
                    return entry.Value;
                }
            }

            SimpleTrace.Warning("GetValue: unknown property " + name + " in " + owner.GetType().Name);
            return null;
        }

        /// <summary>
        /// Sets the value of a registered property; a name that was never registered is refused
        /// and traced with the owner's type.
        /// </summary>
        public void SetValue(string name, object value, object owner)
        {
            lock (_PropertyLock)
            {
                PropertyEntry entry;
                if (_Properties.TryGetValue(name, out entry))
                {
                    entry.Value = value;
                    return;
                }
            }

            SimpleTrace.Warning("SetValue: unknown property " + name + " in " + owner.GetType().Name);
        }

        /// <summary>
        /// Names of the registered properties.
        /// </summary>
        public List<string> GetNames()
        {
            lock (_PropertyLock)
            {
                return new List<string>(_Properties.Keys);
            }
        }

        /// <summary>
        /// The type a property was registered with; null for a name that was never registered.
        /// </summary>
        public Type GetPropertyType(string name)
        {
            lock (_PropertyLock)
            {
                PropertyEntry entry;
                return _Properties.TryGetValue(name, out entry) ? entry.Type : null;
            }
        }

        /// <summary>
        /// The flags a property was registered with; 0 for a name that was never registered.
        /// </summary>
        public ushort GetFlags(string name)
        {
            lock (_PropertyLock)
            {
                PropertyEntry entry;
                return _Properties.TryGetValue(name, out entry) ? entry.Flags : (ushort)0;
            }
        }

        /// <summary>
        /// The registered properties with their current values (a copy).
        /// </summary>
        public Dictionary<string, object> GetValues()
        {
            lock (_PropertyLock)
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (KeyValuePair<string, PropertyEntry> entry in _Properties)
                {
                    values[entry.Key] = entry.Value.Value;
                }
                return values;
            }
        }
        #endregion Methods
    }
}
