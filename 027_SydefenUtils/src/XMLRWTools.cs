using System;
using System.Globalization;
using Cyteza.Falcon.Configuration;
using Sydefen.Definitions;

namespace Sydefen
{
    /// <summary>
    /// Reads and writes the attributes of the XML forms the project's IXmlSerializable classes
    /// write by hand. Numbers are written invariant; a missing or unreadable attribute reads as
    /// the type's default (false, 0, empty string; null for an enum). Encrypted strings are AES
    /// text (see Crypto); an empty string is written empty. The common ones can be called on the
    /// reader or writer (extension methods).
    /// </summary>
    public static partial class XMLRWTools
    {
        private const string ENCRYPTION_KEY = "Sydefen.XMLRWTools";

        #region read

        public static string ReadStringAttribute(this System.Xml.XmlReader reader, string name)
        {
            return reader.GetAttribute(name) ?? string.Empty;
        }

        /// <summary>
        /// A missing attribute reads as defaultValue; with defaultIfEmpty an empty one does too.
        /// </summary>
        public static string ReadStringAttribute(System.Xml.XmlReader reader, string name, string defaultValue, bool defaultIfEmpty)
        {
            string value = reader.GetAttribute(name);
            if (value == null || (defaultIfEmpty && value.Length == 0))
            {
                return defaultValue;
            }
            return value;
        }

        public static bool ReadBooleanAttribute(this System.Xml.XmlReader reader, string name)
        {
            bool value;
            return bool.TryParse(reader.GetAttribute(name), out value) && value;
        }

        public static byte ReadByteAttribute(System.Xml.XmlReader reader, string name)
        {
            byte value;
            byte.TryParse(reader.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static short ReadShortAttribute(System.Xml.XmlReader reader, string name)
        {
            short value;
            short.TryParse(reader.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static UInt16 ReadUInt16Attribute(System.Xml.XmlReader reader, string name)
        {
            UInt16 value;
            UInt16.TryParse(reader.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static int ReadInt32Attribute(this System.Xml.XmlReader reader, string name)
        {
            bool exists = true;
            return ReadInt32AttributeCheckExists(reader, name, ref exists);
        }

        /// <summary>
        /// exists is cleared when the attribute is missing or no number, and left as it was
        /// otherwise.
        /// </summary>
        public static int ReadInt32AttributeCheckExists(System.Xml.XmlReader reader, string name, ref bool exists)
        {
            int value;
            if (!int.TryParse(reader.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                exists = false;
            }
            return value;
        }

        /// <summary>
        /// A point in time written as round-trip text ("o"); missing or unreadable reads as
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime ReadDateTimeAttribute(this System.Xml.XmlReader reader, string name)
        {
            DateTime value;
            DateTime.TryParse(reader.GetAttribute(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value);
            return value;
        }

        /// <summary>
        /// The member of enumType written under name, or null when the attribute is missing or
        /// names no member.
        /// </summary>
        public static object ReadEnumAttribute(this System.Xml.XmlReader reader, Type enumType, string name)
        {
            string value = reader.GetAttribute(name);
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            try
            {
                return Enum.Parse(enumType, value);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// A value that cannot be decrypted reads as empty.
        /// </summary>
        public static string ReadEncryptedStringAttribute(System.Xml.XmlReader reader, string name)
        {
            string value = reader.GetAttribute(name);
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            try
            {
                return Crypto.DecryptStringAES(value, ENCRYPTION_KEY);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("XMLRWTools: attribute " + name + " cannot be decrypted: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// USB connector parameters written as a connection string, or null when there are none.
        /// </summary>
        public static UsbConnectorParameters ReadUsbConnectorParametersAttribute(System.Xml.XmlReader reader, string name)
        {
            string value = reader.GetAttribute(name);
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return ConnectorParameters.FromConnectionString(value) as UsbConnectorParameters;
        }

        #endregion

        #region write

        public static void WriteStringAttribute(this System.Xml.XmlWriter writer, string name, string value)
        {
            writer.WriteAttributeString(name, value ?? string.Empty);
        }

        public static void WriteBooleanAttribute(this System.Xml.XmlWriter writer, string name, bool value)
        {
            writer.WriteAttributeString(name, value.ToString());
        }

        public static void WriteByteAttribute(System.Xml.XmlWriter writer, string name, byte value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WriteShortAttribute(System.Xml.XmlWriter writer, string name, short value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WriteUInt16Attribute(System.Xml.XmlWriter writer, string name, UInt16 value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WriteInt32Attribute(this System.Xml.XmlWriter writer, string name, int value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WriteEnumAttribute(this System.Xml.XmlWriter writer, string name, Enum value)
        {
            writer.WriteAttributeString(name, value.ToString());
        }

        public static void WriteDateTimeAttribute(this System.Xml.XmlWriter writer, string name, DateTime value)
        {
            writer.WriteAttributeString(name, value.ToString("o", CultureInfo.InvariantCulture));
        }

        public static void WriteEncrytedStringAttribute(System.Xml.XmlWriter writer, string name, string value)
        {
            writer.WriteAttributeString(name, string.IsNullOrEmpty(value) ? string.Empty : Crypto.EncryptStringAES(value, ENCRYPTION_KEY));
        }

        #endregion
            #region whole objects

        /// <summary>
        /// The object's XML form from the XmlSerializer, without XML declaration, indented or on
        /// one line.
        /// </summary>
        public static string SerializeToString(object value, bool indent)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings { Indent = indent, OmitXmlDeclaration = true };
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, settings))
            {
                Sydefen.Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(value.GetType()).Serialize(writer, value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads back what SerializeToString wrote for an object of the given type.
        /// </summary>
        public static T DeserializeFromString<T>(Type type, string xml)
        {
            using (System.IO.StringReader reader = new System.IO.StringReader(xml))
            {
                return (T)Sydefen.Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(type).Deserialize(reader);
            }
        }

        #endregion
    }
}
