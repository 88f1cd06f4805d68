using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LibSMSPDU;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    public partial class SMSSubmit : SMSBase
    {
        /// <summary>
        /// Defaults for a single SMS-SUBMIT. IEList starts empty, so the port assignments below
        /// store nothing.
        /// </summary>
        public SMSSubmit()
        {
            this.FirstOctet = 0x31;
            this.IEList = new List<IE>();
            this.SourcePort = 15;
            this.DestinationPort = 0;
            // The low 16 bits of a fresh Guid, so every instance gets its own value. CreateCopy
            // does not carry it over.
            this.ReferenceNumber = BitConverter.ToInt16(Guid.NewGuid().ToByteArray(), 0);

            this.ForStatusReport = false;
        }

        public string SourceGatewayAddress { get; set; }
        public byte FirstOctet { get; set; }
        public Int16 ReferenceNumber { private get; set; }
        public string PhoneNumber { get; set; }
        public byte ProtocolIdentifier { get; set; }
        public DateTime ScTimestamp { get; set; }
        public TimeSpan ValidityPeriod { get; set; }
        public Message MessageToSend { get; set; }

        #region Extensions
        internal List<IE> IEList { get; set; }
        /// <summary>
        /// Both port properties read and write IEList[0]. With an empty IEList the setter does
        /// nothing and the getter returns 0.
        /// </summary>
        internal int DestinationPort { get { return this.IEList.Count > 0 ? this.IEList[0].DestinationPort : 0; } set { if (this.IEList.Count > 0) this.IEList[0].DestinationPort = value; } }
        internal int SourcePort { get { return this.IEList.Count > 0 ? this.IEList[0].SourcePort : 0; } set { if (this.IEList.Count > 0) this.IEList[0].SourcePort = value; } }
        internal int IEPosition { get; set; }
        internal bool ForStatusReport { get; set; }
        #endregion

        /// <summary>
        /// UCS2 text over 70 characters is cut by SplitMessage and each piece is converted
        /// recursively. Otherwise, up to 140 units with a header of up to 128 fit in one PDU.
        /// Anything longer gives an optional header PDU plus one PDU per 134 units.
        /// </summary>
        public List<byte[]> GetPDUList()
        {
            var pduList = new List<byte[]>();

            if (this.MessageToSend.DataEncoding == DataEncoding.UCS2 && this.MessageToSend.PayloadLength > 70)
            {
                foreach(var item in this.MessageToSend.SplitMessage())
                {
                    var splitMessage = this.CreateCopy();
                    splitMessage.MessageToSend = item;
                    pduList.AddRange(splitMessage.GetPDUList());
                }

                return pduList;
            }

            if (this.MessageToSend.MessageLength <= 140 && this.MessageToSend.HeaderLength <= 128)
                pduList.Add(this.GetPDU());
            else
            {
                // Send headers if defined
                if (this.MessageToSend.HeaderLength > 0)
                {
                    var headerMsg = new BinaryMessage();
                    headerMsg.ByteArray = BitConverter.GetBytes(0);

                    pduList.Add(this.CreateHeaderMessage("4", headerMsg));
                }

                // Split the message into chunks
                int messageLength = this.MessageToSend.MessageLength;
                
                // Example: a MessageLength of 300 gives chunks at 0, 134 and 268, which is three
                // PDUs.
                for (int i = 0; i < messageLength; i += 134)
                {
                    var splitMessage = this.CreateCopy();
                    splitMessage.SourcePort = 39998;
                    splitMessage.DestinationPort = 39999;

                    splitMessage.IEPosition = i;
                    splitMessage.ForStatusReport = true;

                    pduList.Add(splitMessage.GetPDU());
                }
            }

            return pduList;
        }

        /// <summary>
        /// A shallow copy: MessageToSend is shared. IEList, IEPosition, ForStatusReport and
        /// ReferenceNumber are not copied.
        /// </summary>
        public SMSSubmit CreateCopy()
        {
            var newSub = new SMSSubmit();
            newSub.SourceGatewayAddress = this.SourceGatewayAddress;
            newSub.FirstOctet = this.FirstOctet;
            newSub.PhoneNumber = this.PhoneNumber;
            newSub.ProtocolIdentifier = this.ProtocolIdentifier;
            newSub.ScTimestamp = this.ScTimestamp;
            newSub.ValidityPeriod = this.ValidityPeriod;
            newSub.MessageToSend = this.MessageToSend;

            return newSub;
        }

        /// <summary>
        /// Fields must stay in SMS-SUBMIT order: service centre, first octet, message reference,
        /// destination, protocol identifier, data coding, validity period, user data length, user
        /// data.
        /// </summary>
        public byte[] GetPDU()
        {
            List<byte> buffer = new List<byte>();

            byte[] serviceCenterAddress = GetSmscAddress(this.SourceGatewayAddress);
            buffer.AddRange(serviceCenterAddress);

            // Append the first octet
            var firstOctet = this.FirstOctet;
            // 0x40 is the user-data-header indicator. It is set under the same size limits that
            // make GetPDUList split the message.
            if (MessageToSend.MessageLength > 140 || MessageToSend.HeaderLength > 128)
                firstOctet |= 0x40;
            buffer.Add(firstOctet);

            // Append the message reference
            buffer.Add(0x00);	// SMS Submit message

            var destinationAddress = GetDestinationAddress(this.PhoneNumber);
            buffer.AddRange(destinationAddress);

            buffer.Add(0x00); // Protocol identifier

            // The DataEncoding value is written as the coding byte, so its members must hold those
            // codes.
            buffer.Add((byte)this.MessageToSend.DataEncoding);    // Data coding scheme
                        
            byte[] validityPeriodArr = CreateValidityPeriod(this.ValidityPeriod);
            buffer.AddRange(validityPeriodArr);

            // Only Data7Bit counts characters here. Every other encoding takes the ByteArray
            // length.
            byte userDataLength = (byte)(this.MessageToSend.DataEncoding == DataEncoding.Data7Bit ? (this.MessageToSend.MessageLength) : this.MessageToSend.ByteArray.Length);
            buffer.Add(userDataLength);

            // Header
            if (this.MessageToSend.HeaderLength > 0)
                buffer.AddRange(this.MessageToSend.ByteArray);
            else 
            {
                if (this.IEList.Count > 0 && this.SourcePort > 0 && this.DestinationPort > 0)
                {
                    IE ie = this.IEList[0];
                    buffer.AddRange(ie.ByteArray);
                }
            }

            // User data
            if (MessageToSend.DataEncoding == DataEncoding.Data7Bit || MessageToSend.DataEncoding == DataEncoding.Data7BitUmlautPatchForGSMCodepage)
            {
                // 7-Bit encoding
                var encoded7Bit = SevenBitData.Encode(this.MessageToSend.ByteArray);
                if (this.MessageToSend.HeaderLength > 0)
                {
                    encoded7Bit = encoded7Bit.Skip(1).ToArray();
                }
                else
                {
                    if (this.IEList.Count > 0 && this.SourcePort > 0 && this.DestinationPort > 0)
                    {
                        IE ie = this.IEList[0];
                        if (this.IEList[0].ReferenceLength == 1)
                            this.IEList[0].ReferenceLength = 3;
                        this.IEList[0].FragmentSequenceNumber++;
                        this.IEList[0].FragmentsQuantity++;
                        encoded7Bit = this.IEList[0].ByteArray.Concat(encoded7Bit).ToArray();
                    }
                }

                if (this.MessageToSend.MessageLength > 140)
                {
                    // Only the septets of this chunk are encoded: up to 134 starting at IEPosition.
                    encoded7Bit = SevenBitData.Encode(this.MessageToSend.ByteArray.Skip(this.IEPosition).Take(134).ToArray());
                }

                buffer.AddRange(encoded7Bit);
            }
            else
            {
                // 8-bit encoding
                var encodedData = this.MessageToSend.ByteArray;
                
                if (this.MessageToSend.HeaderLength <= 0)
                {
                    if (this.IEList.Count > 0 && this.SourcePort > 0 && this.DestinationPort > 0)
                    {
                        IE ie = this.IEList[0];
                        if (this.IEList[0].ReferenceLength == 1)
                            this.IEList[0].ReferenceLength = 3;
                        this.IEList[0].FragmentSequenceNumber++;
                        this.IEList[0].FragmentsQuantity++;
                        encodedData = this.IEList[0].ByteArray.Concat(encodedData).ToArray();
                    }
                }
                if (this.MessageToSend.MessageLength > 140)
                {
                    // In 8-bit data one unit is one byte, so the chunk is taken directly from IEPosition.
                    encodedData = encodedData.Skip(this.IEPosition).Take(134).ToArray();
                }
                buffer.AddRange(encodedData);
            }

            return buffer.ToArray();
        }

        private byte[] GetSmscAddress(string smsc)
        {
            byte[] retVal;
            // An empty service-centre address becomes a single zero length byte, which SendSMS
            // relies on for its AT+CMGS length.
            if (smsc == null || smsc == "")
                retVal = new byte[1] { 0x00 };
            else
            {
                var smscAddress = new List<byte>(GetAddressArray(smsc));
                if (smsc[0] != '+')
                    smscAddress.Insert(0, 0x81);
                smscAddress.Insert(0, (byte)smscAddress.Count);
                retVal = smscAddress.ToArray();
            }

            return retVal;
        }

        private static byte[] GetDestinationAddress(string address)
        {
            // This parameter contains the Destination Address (this is the Phone Number
            // of the receiver of the SMS).

            List<byte> retVal = new List<byte>();

            // Get the phone number in string form
            byte[] phoneNrArr = GetAddressArray(address);

            // Length in digits: only the digits are counted, e.g. "+491701234567"
            // gives 12. A null or empty address throws.
            byte length = (byte)(address.Count(c => char.IsDigit(c)));

            // Field 1: specifies the type of phone number of the destination phone, paired with the
            // field 2 addressLen. This field calculates as follows:
            // 7 6 5 4 3  2 1 0
            // 1 Type of address Numbering Plan
            // 1 0 0 1 0  0 0 1
            // Type of Network International numbering
            // Numbering Plan ISDN numbering plan
            // It is written after field 2. Without a leading "+" the type 0x81 is used.

            // Field 2: Destination address length in number of semi-octets (1 byte). This is
            // the real length of the destination phone number in number format (without
            // take into account that they represent a hexadecimal number)
            retVal.Add(length);
            retVal.Add(address[0] == '+' ? phoneNrArr[0] : (byte)0x81);

            // The rest of PhoneNumber.. 
            for (int i = address[0] == '+' ? 1 : 0; i < phoneNrArr.Length; i++)
                retVal.Add(phoneNrArr[i]);

            return retVal.ToArray();
        }

        #region SerializationHelperMethod
        private static byte[] CreateValidityPeriod(TimeSpan validityPeriod)
        {
            int days = validityPeriod.Days;
            int hours = validityPeriod.Hours;
            int minutes = validityPeriod.Minutes;
            int totalRemainingMinutes = (days * 1440) + (hours * 60) + minutes;

            byte remainder;

            // Examples: 12 hours gives 720 / 5 - 1 = 143, and 18 hours gives 144 + 360 / 30 = 156.
            // 5 days gives 5 + 166 = 171, and 37 days gives 5 + 192 = 197. Seconds are ignored.
            if (validityPeriod.TotalMinutes <= 720)
            {
                // 1 to 12 hours is sent to the server in 5 minute increments (max 720 minutes/12 hours)
                remainder = (byte)((totalRemainingMinutes / 5) - 1);
            }
            else if (validityPeriod.TotalHours <= 24)
            {
                // 13 to 24 hours is sent to the server in 30 minute in increments(max 1440 minutes/24 hours)
                totalRemainingMinutes -= 720;
                remainder = (byte)((12 * 12) + ((double)totalRemainingMinutes / 30.0));
            }
            else if (validityPeriod.TotalDays <= 30)
            {
                // 2 to 30 days are sent to the server in 1 day increments (max 30 days)
                remainder = (byte)((double)(totalRemainingMinutes / 1440) + 166.0);
            }
            else
            {
                // Anything over 30 days is sent to the server in 7 day increments(max 441 datys = 23 weeks = ~5.5 months)
                remainder = (byte)((byte)((double)(totalRemainingMinutes / 10080.0)) + 192);
            }

            var result = new List<byte>(1);
            result.Add(remainder);    // This is set as the relative send time
                                      // of the message. This means the GSM
                                      // will delete the message after this
                                      // time if it has not been sent yet
            return result.ToArray();
        }

        /// <summary>
        /// Packs each digit pair into one byte with the first digit in the low nibble, e.g. "4915"
        /// gives 0x94, 0x51. An odd count is padded with "0", so "123" gives 0x21, 0x03.
        /// </summary>
        public static byte[] GetSemiOctetArray(string digits)
        {
            // We will need a pad '0' if the length is an odd number
            if (digits.Length % 2 != 0)
                digits += '0';

            // Now create the array
            var bytes = new byte[digits.Length / 2];

            int index = 0;
            for (int i = 0; i < digits.Length; i += 2)
            {
                char first = digits[i];
                char second = digits[i + 1];

                int low = (int)first - 48;
                int high = (int)second - 48;
                high = high << 4;

                byte semiOctet = (byte)(high | low);
                bytes[index++] = semiOctet;
            }

            return bytes;
        }

        /// <summary>
        /// A "+" adds 0x91 where it occurs, and any other non-digit is dropped. Null or empty input
        /// returns an empty array, and input with no digits throws.
        /// </summary>
        public static byte[] GetAddressArray(string address)
        {
            var semiOctets = new List<byte>();
            var digits = new StringBuilder();

            if (!string.IsNullOrEmpty(address))
            {
                foreach (var next in address)
                {
                    // Make sure it's a valid digit
                    if (char.IsDigit(next) == true)
                    {
                        // Add it to the list of characters to compute
                        digits.Append(next);
                    }
                    else if (next == '+')
                    {
                        // No need to add this to the digits builder
                        semiOctets.Add(0x91);
                    }
                }

                var num = digits.ToString();
                if (num.Trim() == string.Empty)
                    throw new ArgumentException("Input was empty.");

                semiOctets.AddRange(GetSemiOctetArray(num.ToString()));
            }

            return semiOctets.ToArray();
        }
        #endregion

    }

    public abstract class SMSBase
    {
        #region Methods

        public static SMSType GetSMSType(string pdu)
        {
            // The first two hex characters give the first octet. Input shorter than two
            // characters, or non-hex text, throws before the switch.
            byte b = Convert.ToByte(pdu.Substring(0, 2), 16);

            switch (b)
            {
                case 0x04:
                    return SMSType.MMS_NOTIFICATION;
                case 0x06:
                    return SMSType.MMS_SUCCESS;
                case 0x10:
                    return SMSType.SMS_AS_DELIVER;
                case 0x11:
                    return SMSType.SMS;
            }

            // Every value outside the four cases throws.
            throw new UnknownSMSTypeException(b);
        }
        #endregion
    }

    /// <summary>
    /// The kinds of a received PDU; StatusReport is the name SMSPDULib.Enums.cs gave the fifth.
    /// </summary>
    public enum SMSType
    {
        SMS,
        MMS_NOTIFICATION,
        MMS_SUCCESS,
        SMS_AS_DELIVER,
        StatusReport
    }

    internal class UnknownSMSTypeException : Exception
    {
        /// <summary>
        /// Shows the octet in binary without leading zeros, e.g. 0x12 gives "10010".
        /// </summary>
        public UnknownSMSTypeException(byte pduType)
            : base(String.Format("Unknow SMS type. PDU type binary: {0}.", Convert.ToString(pduType, 2)))
        {
        }
    }
}
