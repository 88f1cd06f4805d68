/*
 * Registers EIB backend driver types by display name. LoadTypesFromAssembly scans an assembly for
 * types that implement an interface named EIBComponentBackend and adds each EIBDriverNameAttribute
 * name found on them. EIBDriverList is a DictionaryBase whose validation hooks allow only string
 * keys and Type values. Its indexer returns null for an unknown or null name.
 */
using System;
using System.Collections.Generic;
using Sydefen.Utils;
using System.Reflection;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// AllowMultiple lets one driver type carry several names, and each name becomes its own entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public class EIBDriverNameAttribute : System.Attribute
    {
        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
        }

        public EIBDriverNameAttribute(string ADisplayName)
        {
            _DisplayName = ADisplayName;
        }

    }

    [Serializable]
    public class EIBDriverList : System.Collections.DictionaryBase
    {
        /// <summary>
        /// A null key returns null instead of reaching the Hashtable, which would throw
        /// ArgumentNullException.
        /// </summary>
        public System.Type this[string key]
        {
            get 
            {
                if (key == null)
                    return null;

                return ((System.Type)Dictionary[key]); 
            }
            set { Dictionary[key] = value; }
        }
        public System.Collections.ICollection Keys
        {
            get { return (Dictionary.Keys); }
        }

        public System.Collections.ICollection Values
        {
            get { return (Dictionary.Values); }
        }

        /// <summary>
        /// Null types are rejected with a plain Exception before the dictionary sees them; an
        /// existing key throws from Dictionary.Add.
        /// </summary>
        public void Add(string key, System.Type value)
        {
            if (value == null)
            {
                throw new Exception("Cannot add null to EIBDriverList");
            }
            Dictionary.Add(key, value);
        }

        public bool Contains(string key)
        {
            return (Dictionary.Contains(key));
        }

        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }

        /// <summary>
        /// The key check compares the exact runtime type, so only string keys pass. DictionaryBase
        /// calls these hooks for writes through the IDictionary interface as well as through the
        /// typed methods.
        /// </summary>
        protected override void OnInsert(object key, object value)
        {
            if (key.GetType() != System.Type.GetType("System.String"))
                throw new ArgumentException("key must be of type String.", "key");
            else if (!(value is System.Type))
                throw new ArgumentException("value must be of type Type.", "value");
        }

        protected override void OnRemove(object key, object value)
        {
            if (key.GetType() != System.Type.GetType("System.String"))
                throw new ArgumentException("key must be of type String.", "key");
        }

        protected override void OnSet(object key, object oldValue, object newValue)
        {
            if (key.GetType() != System.Type.GetType("System.String"))
                throw new ArgumentException("key must be of type String.", "key");
            else if (!(newValue is System.Type))
                throw new ArgumentException("newValue must be of type Type.", "newValue");
        }

        protected override void OnValidate(object key, object value)
        {
            if (key.GetType() != System.Type.GetType("System.String"))
                throw new ArgumentException("key must be of type String.", "key");
            else if (!(value is System.Type))
                throw new ArgumentException("value must be of type Type.", "value");
        }

        public static EIBDriverList CreateFromAssembly(Assembly assembly)
        {
            EIBDriverList edl = new EIBDriverList();
            edl.LoadTypesFromAssembly(assembly);
            return edl;
        }

        /// <summary>
        /// Interfaces are matched by simple name only, so an EIBComponentBackend interface in any
        /// namespace qualifies. Names are trimmed and upper-cased, so " Cyteza Ip " is stored as "CYTEZA
        /// IP" and lookups must use the same form. A name used twice throws from Add.
        /// GetCustomAttributes(false) ignores attributes inherited from base types.
        /// </summary>
        public void LoadTypesFromAssembly(Assembly assembly)
        {            
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {

                if (type.GetInterface("EIBComponentBackend") != null)
                {
                    foreach (System.Attribute attr in type.GetCustomAttributes(false))                        
                    {
                        if (attr is EIBDriverNameAttribute)
                        {
                            this.Add(((EIBDriverNameAttribute)(attr)).DisplayName.Trim().ToUpper(), type);
                        }
                    }
                }
                
            }
        }
    }
}
