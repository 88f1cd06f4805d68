using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A type stored by its full name, so it can be serialized; DataType resolves it.
    /// </summary>
    [Serializable]
    public class TypeSurrogate
    {
        public string TypeName { get; set; } = string.Empty;

        [XmlIgnore]
        public Type DataType
        {
            get { return string.IsNullOrEmpty(TypeName) ? null : Type.GetType(TypeName); }
        }

        public static TypeSurrogate Create(string TypeFullName)
        {
            return new TypeSurrogate() { TypeName = TypeFullName };
        }

        public override bool Equals(object obj)
        {
            TypeSurrogate other = obj as TypeSurrogate;
            return other != null && other.TypeName == TypeName;
        }

        public override int GetHashCode()
        {
            return TypeName == null ? 0 : TypeName.GetHashCode();
        }

        public override string ToString()
        {
            return TypeName;
        }
    }
}
