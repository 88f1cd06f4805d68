/*
 * Keyed collection of SerializationEntry records built on DictionaryBase, whose hooks reject any
 * non-string key or non-entry value. The Add overloads build an entry and chain into one another,
 * each adding more editor data on top of the previous one. Every chain ends in the basic Add,
 * which inserts the entry under its name. A separate counter assigns display sort indexes in the
 * order SetSortOrder is called.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Sydefen.Definitions;

namespace Sydefen.Utils.License
{
    [Serializable()]
    public class SerializationList : DictionaryBase
    {
        /// <summary>
        /// Next sort index handed out by SetSortOrder. It is not persisted, so a new or
        /// deserialized list starts at 0.
        /// </summary>
        [NonSerialized()]
        private int _Counter;

        public SerializationList()
		{
		}
	
		/// <summary>
		/// Getting an unknown key returns null. Setting an unknown key adds it, and OnValidate
		/// checks both key and value.
		/// </summary>
		public SerializationEntry this[string key]
		{
			get
			{
                return (SerializationEntry)Dictionary[key];
			}
			set
			{
				Dictionary[key] = value;
			}
		}

		public System.Collections.ICollection Keys
		{
			get
			{
				return Dictionary.Keys;
			}
		}

		public ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}
		}

		/// <summary>
		/// Throws ArgumentException when the key already exists.
		/// </summary>
		public void Add(string key, SerializationEntry value)
		{
			Dictionary.Add(key, value);
		}

        /// <summary>
        /// Basic registration: builds an entry with the given target, member and flags and inserts
        /// it under Name, so Name doubles as the dictionary key.
        /// </summary>
        public SerializationEntry Add(string Name, Object SerializationObject, string MemberName, Type MemberType, Boolean IsProperty, Boolean DontSerializeOnCopyPaste)
        {
            SerializationEntry se = new SerializationEntry();
            se.Name = Name;
            se.SerObject = SerializationObject;
            se.MemberName = MemberName;
            se.MemberType = MemberType;
            se.IsProperty = IsProperty;
            se.DontSerializeOnCopyPaste = DontSerializeOnCopyPaste;
            Add(Name, se);
            return se;
        }

        /// <summary>
        /// Marks the entry visible in the property editor and records the member's current value as
        /// DefaultValue. Any failure there, including a null SerializationObject, is traced and
        /// leaves DefaultValue null.
        /// </summary>
        public SerializationEntry Add(string Name, Object SerializationObject, string MemberName, Type MemberType, Boolean IsProperty, Boolean DontSerializeOnCopyPaste, String PropertyEditorName)
        {
            SerializationEntry se = this.Add(Name, SerializationObject, MemberName, MemberType, IsProperty, DontSerializeOnCopyPaste);
            se.PropertyEditorVisible = true;
            try
            {
                se.DefaultValue = se.Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Property: " + Name + " Type: " + MemberType + ":" + ex.ToString());
            }
            se.PropertyEditorName = PropertyEditorName;

            return se;
        }

        public SerializationEntry Add(string Name, Object SerializationObject, string MemberName, Type MemberType, Boolean IsProperty, Boolean DontSerializeOnCopyPaste, String PropertyEditorName, String PropertyEditorCategory, String PropertyEditorDescription)
        {
            SerializationEntry se = this.Add(Name, SerializationObject, MemberName, MemberType, IsProperty, DontSerializeOnCopyPaste, PropertyEditorName);
            se.PropertyEditorCategory = PropertyEditorCategory;
            se.PropertyEditorDescription = PropertyEditorDescription;
            return se;
        }

        /// <summary>
        /// Registers an entry shown in the editor but excluded from saving, loading and copy-paste,
        /// by setting both skip flags.
        /// </summary>
        public SerializationEntry AddPropertyEditOnly(string Name, Object SerializationObject, string MemberName, Type MemberType, Boolean IsProperty, String PropertyEditorName, String PropertyEditorCategory, String PropertyEditorDescription)
        {
            SerializationEntry se = this.Add(Name, SerializationObject, MemberName, MemberType, IsProperty, true, PropertyEditorName);
            se.DontSerializeAtAll = true;
            se.DontSerializeOnCopyPaste = true;
            se.PropertyEditorCategory = PropertyEditorCategory;
            se.PropertyEditorDescription = PropertyEditorDescription;
            return se;
        }

        /// <summary>
        /// Adds the editor descriptor type on top of the category and description overload.
        /// </summary>
        public SerializationEntry Add(string Name, Object SerializationObject, string MemberName, Type MemberType, Boolean IsProperty, Boolean DontSerializeOnCopyPaste, String PropertyEditorName, String PropertyEditorCategory, String PropertyEditorDescription, Type EditorDescriptorType)
        {
            SerializationEntry se = this.Add(Name, SerializationObject, MemberName, MemberType, IsProperty, DontSerializeOnCopyPaste, PropertyEditorName, PropertyEditorCategory, PropertyEditorDescription);
            se.EditorDescriptorType = EditorDescriptorType;
            return se;
        }

        /// <summary>
        /// Adds descriptor data on top of the descriptor type overload.
        /// </summary>
        public SerializationEntry Add(string Name, Object SerializationObject, string MemberName, Type MemberType, Boolean IsProperty, Boolean DontSerializeOnCopyPaste, String PropertyEditorName, String PropertyEditorCategory, String PropertyEditorDescription, Type EditorDescriptorType, Object EditorDescriptorData)
        {
            SerializationEntry se = this.Add(Name, SerializationObject, MemberName, MemberType, IsProperty, DontSerializeOnCopyPaste, PropertyEditorName, PropertyEditorCategory, PropertyEditorDescription, EditorDescriptorType);
            se.EditorDescriptorData = EditorDescriptorData;
            return se;
        }

		public bool Contains(string key)
		{
			return Dictionary.Contains(key);
		}

		public void Remove(string key)
		{
			Dictionary.Remove(key);
		}

		protected override void OnInsert(Object key, Object value)
		{
            // String is sealed, so this exact type test accepts exactly the keys that are strings.
            if (key.GetType() != System.Type.GetType("System.String"))
			{
				throw new ArgumentException("key must be of type String.", "key");
			}
			else
			{
                if (value is SerializationEntry)
				{
				// Valid type
				}
				else
				{
                    throw new ArgumentException("value must be of type SerializationEntry.", "value");
				}
			}
		}

		protected override void OnRemove(Object key, Object value)
		{
            if (key.GetType() != System.Type.GetType("System.String"))
			{
				throw new ArgumentException("key must be of type String.", "key");
			}
		}

		protected override void OnSet(Object key, Object oldValue, Object newValue)
		{
            if (key.GetType() != System.Type.GetType("System.String"))
			{
				throw new ArgumentException("key must be of type String.", "key");
			}
			else
			{
                if (newValue is SerializationEntry)
				{
				// Valid type
				}
				else
				{
                    throw new ArgumentException("newValue must be of type SerializationEntry.", "newValue");
				}
			}
		}


		/// <summary>
		/// DictionaryBase calls this before writes. A null value fails the is test and is rejected,
		/// while subclasses of SerializationEntry pass.
		/// </summary>
		protected override void OnValidate(Object key, Object value)
		{
            if (key.GetType() != System.Type.GetType("System.String"))
			{
				throw new ArgumentException("key must be of type String.", "key");
			}
			else
			{
                if (value is SerializationEntry)
				{
				// Valid type
				}
				else
				{
                    throw new ArgumentException("value must be of type SerializationEntry.", "value");
				}
			}
		}

        public void InitCounter()
        {
            // Restarts numbering so the next SetSortOrder call assigns 0.
            _Counter = 0;
        }

        /// <summary>
        /// Gives the named entry the next index and advances the counter. After InitCounter, calls
        /// for "A" then "B" give 0 and 1. An unknown name throws and the counter does not move.
        /// </summary>
        public void SetSortOrder(string PropertyName)
        {
            if (Dictionary.Contains(PropertyName))
            {
                SerializationEntry se = (SerializationEntry)Dictionary[PropertyName];
                se.SortingIndex = _Counter;
                _Counter++;
            }
            else
            {
                throw new Exception("Property: " + PropertyName + " not found.");
            }
        }
    }
}
