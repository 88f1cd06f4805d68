using System;
using System.Globalization;
using System.Text;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// A received SMS (SMS-DELIVER) read from its PDU in hex as the modem lists it: the service
    /// centre, the sender, the time stamp and the text (7-bit GSM alphabet, 8-bit or UCS2; a user
    /// data header is skipped).
    /// </summary>
    public class SMS : SMSBase
    {
        public string ServiceCenterNumber { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public DateTime ServiceCenterTimeStamp { get; set; }
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// Fills sms from the PDU; what was read is taken off the front of pdu.
        /// </summary>
        public static void Fetch(SMS sms, ref string pdu)
        {
            int pos = 0;
            string hex = pdu;
            Func<int, byte[]> take = n =>
            {
                byte[] bytes = new byte[n];
                for (int i = 0; i < n; i++)
                {
                    bytes[i] = byte.Parse(hex.Substring(pos + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
                pos += 2 * n;
                return bytes;
            };

            int smscLength = take(1)[0];
            if (smscLength > 0)
            {
                byte[] smsc = take(smscLength);
                sms.ServiceCenterNumber = ReadAddress(smsc[0], smsc, 1, (smscLength - 1) * 2);
            }
            byte firstOctet = take(1)[0];
            int digits = take(1)[0];
            byte typeOfAddress = take(1)[0];
            byte[] address = take((digits + 1) / 2);
            sms.PhoneNumber = (typeOfAddress & 0x70) == 0x50
                ? Decode7Bit(SevenBitData.Decode(address, digits * 4 / 7))
                : ReadAddress(typeOfAddress, address, 0, digits);
            take(1); // protocol identifier
            byte dataCoding = take(1)[0];
            byte[] stamp = take(7);
            sms.ServiceCenterTimeStamp = ReadTimeStamp(stamp);
            int userDataLength = take(1)[0];
            byte[] userData = take((pdu.Length - pos) / 2);

            bool hasHeader = (firstOctet & 0x40) != 0;
            int headerOctets = hasHeader ? userData[0] + 1 : 0;
            int alphabet = (dataCoding & 0xC0) == 0 ? (dataCoding >> 2) & 0x03 : 0;
            if (alphabet == 0)
            {
                byte[] septets = SevenBitData.Decode(userData, userDataLength);
                int headerSeptets = (headerOctets * 8 + 6) / 7;
                sms.Message = Decode7Bit(septets).Substring(headerSeptets);
            }
            else if (alphabet == 2)
            {
                sms.Message = Encoding.BigEndianUnicode.GetString(userData, headerOctets, Math.Min(userDataLength, userData.Length) - headerOctets);
            }
            else
            {
                sms.Message = Encoding.GetEncoding("iso-8859-1").GetString(userData, headerOctets, Math.Min(userDataLength, userData.Length) - headerOctets);
            }
            pdu = pdu.Substring(pos);
        }

        /// <summary>
        /// Semi-octets with the first digit in the low nibble; F pads an odd count. International
        /// numbers (type 0x91) get a "+".
        /// </summary>
        private static string ReadAddress(byte typeOfAddress, byte[] bytes, int start, int digits)
        {
            StringBuilder number = new StringBuilder((typeOfAddress & 0x70) == 0x10 ? "+" : "");
            for (int i = 0; i < digits; i++)
            {
                int nibble = i % 2 == 0 ? bytes[start + i / 2] & 0x0F : bytes[start + i / 2] >> 4;
                if (nibble == 0x0F)
                {
                    break;
                }
                number.Append((char)('0' + nibble));
            }
            return number.ToString();
        }

        private static int SwappedDecimal(byte b)
        {
            return (b & 0x0F) * 10 + (b >> 4);
        }

        private static DateTime ReadTimeStamp(byte[] stamp)
        {
            try
            {
                return new DateTime(2000 + SwappedDecimal(stamp[0]), SwappedDecimal(stamp[1]), SwappedDecimal(stamp[2]),
                    SwappedDecimal(stamp[3]), SwappedDecimal(stamp[4]), SwappedDecimal(stamp[5]));
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        private static string Decode7Bit(byte[] septets)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte septet in septets)
            {
                text.Append(TextMessage.GsmAlphabet[septet]);
            }
            return text.ToString();
        }
    }
}
