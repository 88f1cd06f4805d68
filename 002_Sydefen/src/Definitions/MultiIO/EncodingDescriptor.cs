using System;
using System.Text;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The text encoding of an entry's telegrams, chosen by name in the editor's list.
    /// </summary>
    [Serializable]
    public class EncodingDescriptor
    {
        public enum EncodingType
        {
            ASCII,
            UTF8,
            Unicode,
            BigEndianUnicode,
            UTF32,
            UTF7,
            Latin1,
            ANSI
        }

        public EncodingType Type { get; set; } = EncodingType.ASCII;

        public EncodingDescriptor()
        {
        }

        public EncodingDescriptor(EncodingType type)
        {
            Type = type;
        }

        public Encoding GetEncoding()
        {
            switch (Type)
            {
                case EncodingType.UTF8: return Encoding.UTF8;
                case EncodingType.Unicode: return Encoding.Unicode;
                case EncodingType.BigEndianUnicode: return Encoding.BigEndianUnicode;
                case EncodingType.UTF32: return Encoding.UTF32;
                case EncodingType.UTF7: return Encoding.UTF7;
                case EncodingType.Latin1: return Encoding.GetEncoding("iso-8859-1");
                case EncodingType.ANSI: return Encoding.Default;
                default: return Encoding.ASCII;
            }
        }

        /// <summary>
        /// One descriptor an encoding, in the order of the enum (the editor's choice list).
        /// </summary>
        public static EncodingDescriptor[] GetAllSupportedEncodings()
        {
            return Array.ConvertAll((EncodingType[])Enum.GetValues(typeof(EncodingType)), t => new EncodingDescriptor(t));
        }

        public override bool Equals(object obj)
        {
            return obj is EncodingDescriptor && ((EncodingDescriptor)obj).Type == Type;
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        public override string ToString()
        {
            return Type.ToString();
        }
    }
}
