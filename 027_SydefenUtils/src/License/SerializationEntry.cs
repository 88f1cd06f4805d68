/*
 * Describes one persisted member: the object that owns it, the field or property name reached by
 * reflection, its type, editor display data and a packed set of boolean flags. Value and
 * Value_NoLock reach the member through InvokeMember, choosing property or field access from
 * IsProperty. Either one wraps any failure in an exception that names the owner type. The entry
 * itself can be serialized: it writes its flags both as one UInt16 and as separate booleans, and
 * reads the packed form first.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Runtime.Serialization;
using Sydefen.Definitions;

namespace Sydefen.Utils.License
{
    [Serializable()]
    public class SerializationEntry : ISerializable
    {
        private static string ELT_SerializationHelper_SerializationEntry_72_0_beim_holen_von_eigenschaft_;
        private static string ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_;
        private static string ELT_SerializationHelper_SerializationEntry_115_0_beim_setzen_von_eigenschaft_;

        /// <summary>
        /// Key under which the value is stored in hashtables and in SerializationList.
        /// </summary>
        public string Name;
        /// <summary>
        /// Object whose member is read and written. Value also locks on it, so it must be non-null
        /// there, or the lock throws ArgumentNullException.
        /// </summary>
        public object SerObject;
        /// <summary>
        /// Filled by the SerializationList.Add overloads that take an editor name, using the
        /// member's value at registration time.
        /// </summary>
        public object DefaultValue;
        public string PropertyEditorName = "Default";
        public string MemberName;
        /// <summary>
        /// Drives enum conversion in SerializableSydefen and sets the type requested by its
        /// per-name reader.
        /// </summary>
        public Type MemberType;
        public string PropertyEditorCategory;
        public string PropertyEditorDescription;
        public Type EditorDescriptorType;
        public object EditorDescriptorData;
        /// <summary>
        /// -1 means SerializationList.SetSortOrder assigned no order. GetObjectData does not write
        /// it, and field initializers also run in the deserialization constructor, so a read entry
        /// starts at -1 again.
        /// </summary>
        [NonSerialized()]
        public Int32 SortingIndex = -1;

        /// <summary>
        /// Packed booleans with bit values 1, 2, 4, 8 and 16 for the five flag properties below.
        /// For example, 6 means DontSerializeOnCopyPaste and DontSerializeAtAll are both set.
        /// </summary>
        private UInt16 SEFlags = 0;
        private const UInt16 IsPropertyFlag = 1;
        private const UInt16 DontSerializeOnCopyPasteFlag = 2;
        private const UInt16 DontSerializeAtAllFlag = 4;
        private const UInt16 PropertyEditorVisibleFlag = 8;
        private const UInt16 VisibleInClientFlag = 16;

        /// <summary>
        /// Sets German default message parts, then passes each by ref to ResXHelper.GetString under
        /// the matching resource key.
        /// </summary>
        static SerializationEntry()
        {
            ELT_SerializationHelper_SerializationEntry_72_0_beim_holen_von_eigenschaft_ = "Beim Holen von Eigenschaft '";
            ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_ = "' ist ein Fehler aufgetreten: ";
            ELT_SerializationHelper_SerializationEntry_115_0_beim_setzen_von_eigenschaft_ = "Beim Setzen von Eigenschaft '";
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            ResourceManager rm = new ResourceManager("Sydefen.Resources.Sydefen.Framework.Core", Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "ELT_SerializationHelper_SerializationEntry_72_0_beim_holen_von_eigenschaft_", ref ELT_SerializationHelper_SerializationEntry_72_0_beim_holen_von_eigenschaft_);
            ResXHelper.GetString(rm, "ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_", ref ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_);
            ResXHelper.GetString(rm, "ELT_SerializationHelper_SerializationEntry_115_0_beim_setzen_von_eigenschaft_", ref ELT_SerializationHelper_SerializationEntry_115_0_beim_setzen_von_eigenschaft_);
        }

        public SerializationEntry()
        {
        }

        /// <summary>
        /// Reads the fields by name. Any missing name makes GetValue throw SerializationException,
        /// and only the flags block below handles that.
        /// </summary>
        public SerializationEntry(SerializationInfo info, StreamingContext context)
        {
            Name = (String)(info.GetValue("Name", typeof(String)));
            SerObject = (Object)(info.GetValue("SerObject", typeof(Object)));
            DefaultValue = (Object)(info.GetValue("DefaultValue", typeof(Object)));
            MemberName = (String)(info.GetValue("MemberName", typeof(String)));
            MemberType = (Type)(info.GetValue("MemberType", typeof(Type)));
            PropertyEditorName = (String)(info.GetValue("PropertyEditorName", typeof(String)));
            PropertyEditorCategory = (String)(info.GetValue("PropertyEditorCategory", typeof(String)));
            PropertyEditorDescription = (String)(info.GetValue("PropertyEditorDescription", typeof(String)));
            EditorDescriptorType = (Type)(info.GetValue("EditorDescriptorType", typeof(Type)));
            EditorDescriptorData = (Object)(info.GetValue("EditorDescriptorData", typeof(Object)));
            // Prefers the packed flags. When SEFlags is absent, the five separate booleans are
            // read instead and set through the properties, which rebuild the same bits.
            try
            {
                SEFlags = (UInt16)info.GetValue("SEFlags", typeof(UInt16));
            }
            catch (SerializationException)
            {
                IsProperty = (Boolean)(info.GetValue("IsProperty", typeof(Boolean)));
                DontSerializeOnCopyPaste = (Boolean)(info.GetValue("DontSerializeOnCopyPaste", typeof(Boolean)));
                DontSerializeAtAll = (Boolean)(info.GetValue("DontSerializeAtAll", typeof(Boolean)));
                PropertyEditorVisible = (Boolean)(info.GetValue("PropertyEditorVisible", typeof(Boolean)));
                VisibleInClient = (Boolean)(info.GetValue("VisibleInClient", typeof(Boolean)));
            }
        }

        /// <summary>
        /// Writes the packed flags and, from the same bits, the five separate booleans, so both
        /// branches of the constructor find their values.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", Name, typeof(String));
            info.AddValue("SerObject", SerObject, typeof(Object));
            info.AddValue("DefaultValue", DefaultValue, typeof(Object));
            info.AddValue("MemberName", MemberName, typeof(String));
            info.AddValue("MemberType", MemberType, typeof(Type));
            info.AddValue("PropertyEditorName", PropertyEditorName, typeof(String));
            info.AddValue("PropertyEditorCategory", PropertyEditorCategory, typeof(String));
            info.AddValue("PropertyEditorDescription", PropertyEditorDescription, typeof(String));
            info.AddValue("EditorDescriptorType", EditorDescriptorType, typeof(Type));
            info.AddValue("EditorDescriptorData", EditorDescriptorData, typeof(Object));
            info.AddValue("SEFlags", SEFlags, typeof(UInt16));
            info.AddValue("IsProperty", IsProperty, typeof(Boolean));
            info.AddValue("DontSerializeOnCopyPaste", DontSerializeOnCopyPaste, typeof(Boolean));
            info.AddValue("DontSerializeAtAll", DontSerializeAtAll, typeof(Boolean));
            info.AddValue("PropertyEditorVisible", PropertyEditorVisible, typeof(Boolean));
            info.AddValue("VisibleInClient", VisibleInClient, typeof(Boolean));
        }

        /// <summary>
        /// Chooses property access (true) or field access (false) in Value_NoLock.
        /// </summary>
        public Boolean IsProperty
        {
            get
            {
                return (((SEFlags & IsPropertyFlag) == IsPropertyFlag));
            }
            set
            {
                if (value)
                {
                    SEFlags = (UInt16)(SEFlags | IsPropertyFlag);
                }
                else
                {
                    // Clearing subtracts the flag from 65535 to build a mask with every other bit
                    // set. For example, 65535 - 1 = 65534, so SEFlags 5 becomes 4.
                    SEFlags = (UInt16)(SEFlags & (65535 - IsPropertyFlag));
                }
            }
        }
        public Boolean DontSerializeOnCopyPaste
        {
            get
            {
                return (((SEFlags & DontSerializeOnCopyPasteFlag) == DontSerializeOnCopyPasteFlag));
            }
            set
            {
                if (value)
                {
                    SEFlags = (UInt16)(SEFlags | DontSerializeOnCopyPasteFlag);
                }
                else
                {
                    // Same pattern: 65535 - 2 = 65533, so SEFlags 6 becomes 4.
                    SEFlags = (UInt16)(SEFlags & (65535 - DontSerializeOnCopyPasteFlag));
                }

            }
        }
        /// <summary>
        /// When set, SerializableSydefen skips the entry on save, load and copy.
        /// </summary>
        public Boolean DontSerializeAtAll
        {
            get
            {
                return (((SEFlags & DontSerializeAtAllFlag) == DontSerializeAtAllFlag));
            }
            set
            {
                if (value)
                {
                    SEFlags = (UInt16)(SEFlags | DontSerializeAtAllFlag);
                }
                else
                {
                    SEFlags = (UInt16)(SEFlags & (65535 - DontSerializeAtAllFlag));
                }

            }
        }
        /// <summary>
        /// Set to true by the SerializationList.Add overloads that take an editor name.
        /// </summary>
        public Boolean PropertyEditorVisible
        {
            get
            {
                return (((SEFlags & PropertyEditorVisibleFlag) == PropertyEditorVisibleFlag));
            }
            set
            {
                if (value)
                {
                    SEFlags = (UInt16)(SEFlags | PropertyEditorVisibleFlag);
                }
                else
                {
                    SEFlags = (UInt16)(SEFlags & (65535 - PropertyEditorVisibleFlag));
                }
            }
        }
        public Boolean VisibleInClient
        {
            get
            {
                return (((SEFlags & VisibleInClientFlag) == VisibleInClientFlag));
            }
            set
            {
                if (value)
                {
                    SEFlags = (UInt16)(SEFlags | VisibleInClientFlag);
                }
                else
                {
                    SEFlags = (UInt16)(SEFlags & (65535 - VisibleInClientFlag));
                }

            }
        }
        /// <summary>
        /// Read-only view of the packed bits, the same value GetObjectData writes as SEFlags.
        /// </summary>
        public UInt16 Flags
        {
            get
            {
                return SEFlags;
            }
        }

        /// <summary>
        /// Locks on SerObject around the reflective access, so calls through Value on the same
        /// owner object run one at a time.
        /// </summary>
        public Object Value
        {
            get
            {
                lock (SerObject)
                {
                    return Value_NoLock;
                }
            }
            set
            {
                lock (SerObject)
                {
                    Value_NoLock = value;
                }
            }
        }

        /// <summary>
        /// Reads or writes the member by reflection without locking. Instance members of any
        /// visibility are found, and a missing member or a failing accessor surfaces as a wrapped
        /// Exception.
        /// </summary>
        public Object Value_NoLock
        {
            get
            {
                if (IsProperty)
                {
                    try
                    {
                        // GetProperty invokes the getter named MemberName on SerObject with no
                        // arguments.
                        return SerObject.GetType().InvokeMember(MemberName,
                                                           BindingFlags.Public | BindingFlags.Instance |
                                                           BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty,
                                                           null, SerObject, null);

                    }
                    catch (Exception ex)
                    {
                        // Exceptions thrown inside the accessor arrive wrapped in
                        // TargetInvocationException. The inner one supplies the message text,
                        // while the original becomes the inner exception of the new one.
                        Exception innerEx = ex;
                        if (ex is System.Reflection.TargetInvocationException)
                        {
                            innerEx = ex.InnerException;
                        }
                        // The message names the owner's runtime type followed by
                        // PropertyEditorName, not MemberName.
                        throw new Exception(ELT_SerializationHelper_SerializationEntry_72_0_beim_holen_von_eigenschaft_ + SerObject.GetType().ToString() + "." + PropertyEditorName + ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_ + innerEx.Message, ex);
                    }
                }
                else
                {
                    try
                    {
                        // Field path: GetField reads the field named MemberName directly.
                        return SerObject.GetType().InvokeMember(MemberName,
                           BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetField,
                           null, SerObject, null);
                    }
                    catch (Exception ex)
                    {
                        Exception innerEx = ex;
                        if (ex is System.Reflection.TargetInvocationException)
                        {
                            innerEx = ex.InnerException;
                        }
                        throw new Exception(ELT_SerializationHelper_SerializationEntry_72_0_beim_holen_von_eigenschaft_ + SerObject.GetType().ToString() + "." + PropertyEditorName + ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_ + innerEx.Message, ex);
                    }
                }
            }
            set
            {
                if (IsProperty)
                {
                    try
                    {
                        // SetProperty passes value as the setter's single argument. A value not
                        // assignable to the property type makes the call throw, and the failure is
                        // wrapped below.
                        SerObject.GetType().InvokeMember(MemberName,
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.SetProperty,
                            null, SerObject, new object[] { value });
                    }
                    catch (Exception ex)
                    {
                        Exception innerEx = ex;
                        if (ex is System.Reflection.TargetInvocationException)
                        {
                            innerEx = ex.InnerException;
                        }
                        throw new Exception(ELT_SerializationHelper_SerializationEntry_115_0_beim_setzen_von_eigenschaft_ + SerObject.GetType().ToString() + "." + PropertyEditorName + ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_ + innerEx.Message, ex);
                    }
                }
                else
                {
                    try
                    {
                        // SetField assigns value to the field, with the same wrapping of failures.
                        SerObject.GetType().InvokeMember(MemberName,
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.SetField,
                            null, SerObject, new object[] { value });
                    }
                    catch (Exception ex)
                    {
                        Exception innerEx = ex;
                        if (ex is System.Reflection.TargetInvocationException)
                        {
                            innerEx = ex.InnerException;
                        }
                        throw new Exception(ELT_SerializationHelper_SerializationEntry_115_0_beim_setzen_von_eigenschaft_ + SerObject.GetType().ToString() + "." + PropertyEditorName + ELT_SerializationHelper_SerializationEntry_72_2__ist_ein_fehler_aufgetreten_ + innerEx.Message, ex);
                    }
                }
            }
        }
    }
}
