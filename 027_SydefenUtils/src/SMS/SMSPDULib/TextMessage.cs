using System;
using System.Collections.Generic;
using System.Text;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// A text message. In the 7-bit codings each character becomes its code of the GSM 03.38
    /// default alphabet (the German umlauts and ß included; a character the alphabet lacks
    /// becomes "?"); in the other codings the text's UTF-16 bytes are taken.
    /// </summary>
    public class TextMessage : Message
    {
        /// <summary>
        /// The GSM 03.38 default alphabet: the character of each code 0 to 127 (0x1B, the escape
        /// to the extension table, is left out).
        /// </summary>
        internal const string GsmAlphabet =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞ\u001BÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";

        public string Text { get; set; } = string.Empty;

        public override byte[] ByteArray
        {
            get
            {
                if (DataEncoding == DataEncoding.Data7Bit)
                {
                    byte[] septets = new byte[Text.Length];
                    for (int i = 0; i < Text.Length; i++)
                    {
                        int code = Text[i] == '\u001B' ? -1 : GsmAlphabet.IndexOf(Text[i]);
                        septets[i] = (byte)(code < 0 ? '?' : code);
                    }
                    return septets;
                }
                return Encoding.Unicode.GetBytes(Text);
            }
            set { throw new NotSupportedException("A text message takes its bytes from its text."); }
        }

        public override int PayloadLength
        {
            get { return Text.Length; }
        }

        public override int MessageLength
        {
            get { return DataEncoding == DataEncoding.Data7Bit ? Text.Length : ByteArray.Length; }
        }

        /// <summary>
        /// UCS2 text in parts of 70 characters; any other text stays whole.
        /// </summary>
        public override List<Message> SplitMessage()
        {
            List<Message> parts = new List<Message>();
            int size = DataEncoding == DataEncoding.UCS2 ? 70 : Math.Max(Text.Length, 1);
            for (int i = 0; i < Text.Length || i == 0; i += size)
            {
                parts.Add(new TextMessage { DataEncoding = DataEncoding, Text = Text.Substring(i, Math.Min(size, Text.Length - i)) });
            }
            return parts;
        }
    }
}
