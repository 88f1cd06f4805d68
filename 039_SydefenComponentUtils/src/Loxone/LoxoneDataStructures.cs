/*
 * Decodes the binary records the Loxone code receives, maps two JSON replies by their wire field
 * names, and provides the hashing and encryption helpers the session needs. An 8-byte header is
 * read first by MessageHeader.ParseHeader. The payload that follows is cut into value, text,
 * day-timer or weather records. Each record is built only through its static Parse, which checks
 * the byte length and calls a private constructor. For variable-length records, Parse also reports
 * how many bytes the record used, so a caller can step to the next record in a table.
 * EncryptionSupport covers AES key generation, RSA encryption through EncryptionClass, SHA/HMAC
 * hex digests, and AES-CBC encryption and decryption with zero padding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.IO;
using System.Security.Cryptography;

namespace Sydefen.ComponentUtils.Loxone
{
    /// <summary>
    /// The outer object of the reply; the actual payload sits under the member named "LL".
    /// </summary>
    [DataContract]
    public class ApiKeyResponseRoot
    {
        [DataMember(Name = "LL")]
        public ApiKeyResponse Response { get; set; }
    }

    [DataContract]
    public class ApiKeyResponse
    {
        [DataMember(Name = "control")]
        public string Control { get; set; }
        [DataMember(Name = "value")]
        public string Value { get; set; }
        [DataMember(Name = "code")]
        public int Code { get; set; }

        /// <summary>
        /// This property has no DataMember, so the serializer neither reads nor writes it, and it
        /// stays null until code assigns it.
        /// </summary>
        public ApiKeyResponseValue DecodedValue { get; set; }
    }

    [DataContract]
    public class ApiKeyResponseValue
    {
        [DataMember(Name = "snr")]
        public string Serial { get; set; }
        [DataMember(Name = "version")]
        public string Version { get; set; }
        [DataMember(Name = "key")]
        public string Key { get; set; }
        [DataMember(Name = "isInTrust")]
        public bool IsInTrust { get; set; }
        [DataMember(Name = "local")]
        public bool Local { get; set; }
        [DataMember(Name = "address")]
        public string Address { get; set; }
        [DataMember(Name = "certTLD")]
        public string CertTLD { get; set; }
        [DataMember(Name = "httpsStatus")]
        public int HttpsStatus { get; set; }
    }

    /// <summary>
    /// Each Name must match the wire key exactly and case by case. "DNS-Status" is not a valid C#
    /// identifier, which is why the mapping is spelled out explicitly.
    /// </summary>
    [DataContract]
    public class GetIpResponse
    {
        [DataMember(Name = "cmd")]
        public string Command { get; set; }
        [DataMember(Name = "Code")]
        public int Code { get; set; }
        [DataMember(Name = "IP")]
        public string IP { get; set; }
        [DataMember(Name = "PortOpen")]
        public bool PortOpen { get; set; }
        [DataMember(Name = "IPHTTPS")]
        public string IPHTTPS { get; set; }
        [DataMember(Name = "PortOpenHTTPS")]
        public bool PortOpenHTTPS { get; set; }
        [DataMember(Name = "RemoteConnect")]
        public bool RemoteConnect { get; set; }
        [DataMember(Name = "DNS-Status")]
        public string DNSStatus { get; set; }
        [DataMember(Name = "DataCenter")]
        public string DataCenter { get; set; }
        [DataMember(Name = "LastUpdated")]
        public string LastUpdated { get; set; }
    }

    /// <summary>
    /// A fixed 24-byte record: four Int32 values at offsets 0, 4, 8 and 12, then a double at offset
    /// 16. BitConverter reads them in the machine's byte order.
    /// </summary>
    public class DayTimerEntry
    {
        public int Mode;
        public int From;
        public int To;
        public int NeedActivate;
        public double Value;
        /// <summary>
        /// The constructor is private, so instances only come from Parse. Called with a wrong
        /// length, it would leave every field at zero.
        /// </summary>
        DayTimerEntry(Byte[] data)
        {
            if(data.Length == 24)
            {

                Mode = BitConverter.ToInt32(data, 0);
                From = BitConverter.ToInt32(data, 4);
                To = BitConverter.ToInt32(data, 8);
                NeedActivate = BitConverter.ToInt32(data, 12);
                Value = BitConverter.ToDouble(data, 16);
                
            }
        }
        /// <summary>
        /// Returns false with a null entry for any length other than exactly 24, so a cut-off slice
        /// is never half-decoded.
        /// </summary>
        public static bool Parse(Byte[] data, out DayTimerEntry entry)
        {
            bool ret = false;
            entry = null;
            if(data.Length == 24)
            {
                entry = new DayTimerEntry(data);
                ret = true;
            }
            return ret;
        }
        public string GetString()
        {
            string res = "Mode=" + Mode.ToString() + " From=" + From.ToString() + " To=" + To.ToString() + " NeedActivate=" + NeedActivate.ToString() + " Value=" + Value.ToString();
            return res;
        }
    }
    /// <summary>
    /// The layout is a 28-byte header followed by NumberOfEntries records of 24 bytes each. The
    /// header holds a 16-byte PUUID, a double default value at offset 16 and an Int32 count at
    /// offset 24.
    /// </summary>
    public class DayTimer
    {
        public PUUID UUID;
        public double DefaultValue;
        public int NumberOfEntries;
        public List<DayTimerEntry> Entries = new List<DayTimerEntry>();
        DayTimer(Byte[] data)
        {
            if (data.Length >= 28)
            {
                var uuid = new Byte[16];
                Array.Copy(data, 0, uuid, 0, 16);
                UUID = new PUUID(uuid);
                DefaultValue = BitConverter.ToDouble(data, 16);
                NumberOfEntries = BitConverter.ToInt32(data, 24);
                // The count comes from the data itself, so the loop trusts it only as far as the
                // buffer reaches. Entries can therefore end up shorter than NumberOfEntries.
                for(int ind = 0; ind < NumberOfEntries; ind++)
                {
                    // Entry ind occupies bytes 28+ind*24 up to 28+(ind+1)*24. For example, with a
                    // count of 3 and 70 bytes of data, entry 0 ends at 52, but entry 1 would need
                    // 76 bytes, so only one entry is kept.
                    if(data.Length < 28 + (ind + 1)*24)
                    {
                        break;
                    }
                    var entryData = new Byte[24];
                    Array.Copy(data, 28 + ind*24, entryData, 0, 24);
                    DayTimerEntry entry;
                    if(DayTimerEntry.Parse(entryData, out entry))
                    {
                        Entries.Add(entry);
                    }
                }
            }
        }
        public static bool Parse(Byte[] data, out DayTimer dayTimer, out int lengthInBytes)
        {
            dayTimer = null;
            lengthInBytes = 0;
            bool ret = false;
            if(data.Length >= 28)
            {
                dayTimer = new DayTimer(data);
                // The length is computed from the declared count, not from the entries actually
                // parsed. A count of 2 gives 2*24+28 = 76, the offset where the next day timer
                // starts.
                lengthInBytes = dayTimer.NumberOfEntries * 24 + 28;
                ret = true;
            }
            return ret;
        }
    }
    /// <summary>
    /// The 8-byte header layout is: byte 0 must be 3, byte 1 is the message identifier, byte 2
    /// holds the info flags, byte 3 is not read, and bytes 4 to 7 hold the payload length as a
    /// UInt32.
    /// </summary>
    public class MessageHeader
    {
        public class Identifier
        {
            public byte IdentifierByte;
            public enum MessageIdentifiers
            {
                TextMessage = 0,
                BinaryFile = 1,
                EventTableOfValueStates = 2,
                EventTableOfTextStates = 3,
                EventTableOfDaytimerStates = 4,
                OutOfServiceIndicator = 5,
                KeepAliveResponse = 6,
                EventTableOfWeatherStates = 7,
                Unknown = 255,

            }
            public MessageIdentifiers MessageIdentifier;
            public Identifier(byte id)
            {
                IdentifierByte = id;
                try
                {
                    MessageIdentifier = (MessageIdentifiers)(id);
                }
                catch
                {
                    MessageIdentifier = MessageIdentifiers.Unknown;
                }
            }
        }
        public class InfoFlags
        {
            public byte InfoByte;
            public bool LengthIsEstimated;

            public InfoFlags(byte info)
            {
                InfoByte = info;
                // Only the top bit is tested. Info 0x80 or 0x81 sets LengthIsEstimated; 0x01
                // leaves it false.
                LengthIsEstimated = ((info & 0x80) != 0);
            }
        }
        
        public Identifier MessageIdentifier;
        public InfoFlags Info;
        public uint DataLength;
        MessageHeader(byte identifier, byte info, byte[] length)
        {
            MessageIdentifier = new Identifier(identifier);
            Info = new InfoFlags(info);
            DataLength = BitConverter.ToUInt32(length, 0);
        }
        public static bool ParseHeader(byte[] data, out MessageHeader header)
        {
            bool ret = false;
            header = null;
            // Any other length or first byte yields false with a null header. Nothing in the input
            // is changed.
            if ((data.Length == 8) && (data[0] == 3))
            {
                var length = new byte[4];
                Array.Copy(data, 4, length, 0, 4);
                header = new MessageHeader(data[1], data[2], length);
                ret = true;
            }
            return ret;
        }
    }


    /// <summary>
    /// Splits a 16-byte identifier into a 4-byte, two 2-byte and one 8-byte part. If the input is
    /// not exactly 16 bytes, every part stays zero.
    /// </summary>
    public class PUUID
    {
        public UInt32 Data1;
        public UInt16 Data2;
        public UInt16 Data3;
        public byte[] Data4 = new byte[8];
        public PUUID(Byte[] data)
        {
            if (data.Length == 16)
            {
                Data1 = BitConverter.ToUInt32(data, 0);
                Data2 = BitConverter.ToUInt16(data, 4);
                Data3 = BitConverter.ToUInt16(data, 6);
                // Data4 is the object's own array, so the caller may reuse or overwrite its buffer
                // after construction.
                Array.Copy(data, 8, Data4, 0, 8);
            }
        }
        public string GetString()
        {
            string bytes = "";
            foreach(var b in Data4)
            {
                bytes += b.ToString("X2");
            }
            // This produces four dash-separated groups of 8, 4, 4 and 16 lowercase hex digits.
            // Because Data1 is read in machine order, the input bytes 00 01 02 03 show up as
            // "03020100" on a little-endian machine.
            string res = Data1.ToString("X8") + "-" + Data2.ToString("X4") + "-" + Data3.ToString("X4") + "-" + bytes;
            return res.ToLower();
        }
    }
    /// <summary>
    /// The layout is a 36-byte header followed by UTF-8 text: the PUUID at offset 0, the icon PUUID
    /// at offset 16, and the text length as a UInt32 at offset 32.
    /// </summary>
    public class TextState
    {
        public PUUID UUID;
        public PUUID IconUUID;
        public long TextLength;
        public string Text;

        TextState(Byte[] data)
        {
            if (data.Length > 36)
            {
                var uuid = new Byte[16];
                Array.Copy(data, 0, uuid, 0, 16);
                UUID = new PUUID(uuid);
                // Reusing the uuid buffer works because PUUID copies its values out in the
                // constructor above.
                Array.Copy(data, 16, uuid, 0, 16);
                IconUUID = new PUUID(uuid);

                var length = new Byte[4];
                Array.Copy(data, 32, length, 0, 4);
                TextLength = BitConverter.ToUInt32(length, 0);

                // If the buffer holds fewer bytes than the stated text length, Text stays null
                // while the UUIDs and TextLength are still set.
                if (data.Length >= TextLength + 36)
                {
                    var text = new Byte[TextLength];
                    Array.Copy(data, 36, text, 0, TextLength);
                    Text = Encoding.UTF8.GetString(text);
                }
                else
                {
                    Console.WriteLine("ERROR");
                }
            }
        }
        public static bool Parse(Byte[] data, out TextState textState, out long lengthInBytes)
        {
            textState = null;
            bool b = false;
            lengthInBytes = 0;
            // The check is strict, so a record of exactly 36 bytes (an empty text with nothing
            // after it) is rejected.
            if (data.Length > 36)
            {

                textState = new TextState(data);
                lengthInBytes = textState.TextLength + 36;
                //some data are missaligned by 4 bytes
                int rest = (int)(textState.TextLength % 4);
                if (rest != 0)
                {
                    lengthInBytes += 4 - rest;
                }


                b = true;
            }
            return b;
        }
    }

    /// <summary>
    /// A fixed 24-byte record: a 16-byte PUUID followed by a double at offset 16.
    /// </summary>
    public class ValueState
    {
        public PUUID UUID;
        public double Value;

        ValueState(Byte[] data)
        {
            if (data.Length == 24)
            {
                var uuid = new Byte[16];
                Array.Copy(data, 0, uuid, 0, 16);
                UUID = new PUUID(uuid);
                Value = BitConverter.ToDouble(data, 16);
            }
        }
        public static bool Parse(Byte[] data, out ValueState valueState)
        {
            valueState = null;
            bool b = false;
            if (data.Length == 24)
            {
                valueState = new ValueState(data);
                b = true;
            }
            return b;
        }
    }

    /// <summary>
    /// A fixed 68-byte record made of five Int32 values (20 bytes) and six doubles (48 bytes), read
    /// in this exact order. The cursor advances by the size of each field.
    /// </summary>
    public class WeatherEntry
    {
        public int Timestamp;
        public int WeatherType;
        public int WindDirection;
        public int SolarRadiation;
        public int RelativeHumidity;
        public double Temperature;
        public double PerceivedTemperature;
        public double DewPoint;
        public double Percipitation;
        public double WindSpeed;
        public double BarometricPressure;

        WeatherEntry(Byte[] data)
        {
            if (data.Length == 68)
            {
                int currPos = 0;
                Timestamp = BitConverter.ToInt32(data, currPos); currPos += 4;
                WeatherType = BitConverter.ToInt32(data, currPos); currPos += 4;
                WindDirection = BitConverter.ToInt32(data, currPos); currPos += 4;
                SolarRadiation = BitConverter.ToInt32(data, currPos); currPos += 4;
                RelativeHumidity = BitConverter.ToInt32(data, currPos); currPos += 4;
                Temperature = BitConverter.ToDouble(data, currPos); currPos += 8;
                PerceivedTemperature = BitConverter.ToDouble(data, currPos); currPos += 8;
                DewPoint = BitConverter.ToDouble(data, currPos); currPos += 8;
                Percipitation = BitConverter.ToDouble(data, currPos); currPos += 8;
                WindSpeed = BitConverter.ToDouble(data, currPos); currPos += 8;
                BarometricPressure = BitConverter.ToDouble(data, currPos);
            }
        }
        public static bool Parse(Byte[] data, out WeatherEntry entry)
        {
            bool ret = false;
            entry = null;
            if (data.Length == 68)
            {
                entry = new WeatherEntry(data);
                ret = true;
            }
            return ret;
        }
        public string GetString()
        {
            string res = "Timestamp=" + Timestamp.ToString() + " "
                + "WeatherType=" + WeatherType.ToString() + " "
                + "WindDirection=" + WindDirection.ToString() + " "
                + "SolarRadiation=" + SolarRadiation.ToString() + " "
                + "RelativeHumidity=" + RelativeHumidity.ToString() + " "
                + "Temperature=" + Temperature.ToString() + " "
                + "PerceivedTemperature=" + PerceivedTemperature.ToString() + " "
                + "DewPoint=" + DewPoint.ToString() + " "
                + "Percipitation=" + Percipitation.ToString() + " "
                + "WindSpeed=" + WindSpeed.ToString() + " "
                + "BarometricPressure=" + BarometricPressure.ToString();
            return res;
        }
    }

    /// <summary>
    /// The layout is a 24-byte header followed by NumberOfEntries weather entries of 68 bytes each.
    /// The header holds a 16-byte PUUID, a UInt32 LastUpdate at offset 16 and an Int32 count at
    /// offset 20.
    /// </summary>
    public class WeatherInfo
    {
        public PUUID UUID;
        public UInt32 LastUpdate;
        public int NumberOfEntries;
        public List<WeatherEntry> Entries = new List<WeatherEntry>();
        WeatherInfo(Byte[] data)
        {
            if (data.Length >= 24)
            {
                var uuid = new Byte[16];
                Array.Copy(data, 0, uuid, 0, 16);
                UUID = new PUUID(uuid);
                LastUpdate = BitConverter.ToUInt32(data, 16);
                NumberOfEntries = BitConverter.ToInt32(data, 20);
                for (int ind = 0; ind < NumberOfEntries; ind++)
                {
                    // Entry ind spans 24+ind*68 to 24+(ind+1)*68. If the buffer ends before a
                    // whole entry, that entry and all later ones are skipped.
                    if (data.Length < 24 + (ind + 1) * 68)
                    {
                        break;
                    }
                    var entryData = new Byte[68];
                    Array.Copy(data, 24 + ind * 68, entryData, 0, 68);
                    WeatherEntry entry;
                    if (WeatherEntry.Parse(entryData, out entry))
                    {
                        Entries.Add(entry);
                    }
                }
            }
        }
        public static bool Parse(Byte[] data, out WeatherInfo weatherInfo, out int lengthInBytes)
        {
            weatherInfo = null;
            lengthInBytes = 0;
            bool ret = false;
            if (data.Length >= 28)
            {
                weatherInfo = new WeatherInfo(data);
                // The length comes from the declared count. For example, 3 entries give 3*68+24 =
                // 228 bytes.
                lengthInBytes = weatherInfo.NumberOfEntries * 68 + 24;
                ret = true;
            }
            return ret;
        }
    }


    public static class EncryptionSupport
    {
        /// <summary>
        /// A key size of 256 bits yields a 32-byte key, and AES always uses a 16-byte IV. Both are
        /// returned raw and as hex text.
        /// </summary>
        public static void GenerateAesKey(out string keyHex, out string ivHex, out byte[] key, out byte[] iv)
        {
            var aesManaged = new AesManaged();
            aesManaged.KeySize = 256;
            aesManaged.GenerateKey();
            key = aesManaged.Key;
            keyHex = Tools.ByteArrayToHexString(key);
            aesManaged.GenerateIV();
            iv = aesManaged.IV;
            ivHex = Tools.ByteArrayToHexString(iv);
        }

        public static bool RsaEncrypt(string publicKey, string plainText, out string base64Encrypted, out string error)
        {
            bool ret = false;
            error = "";
            base64Encrypted = "";
            EncryptionClass encryptionClass = new EncryptionClass();
            if (!string.IsNullOrEmpty(publicKey))
            {
                // Wraps the bare key body in PEM header and footer lines separated by CRLF before
                // handing it to EncryptionClass.
                string keyTxt = "-----BEGIN PUBLIC KEY-----\r\n"
                    + publicKey + "\r\n"
                    + "-----END PUBLIC KEY-----"
                    ;
                ret = encryptionClass.RsaEncryptWithPublic(plainText, keyTxt, out base64Encrypted, out error);
            }
            else
            {
                // A null or empty key skips encryption and returns false, with this text in error.
                error = "missing no public key.";
            }
            return ret;
        }

        public static string HmacSha1HashHex(byte[] key, string message)
        {
            var sha1 = new HMACSHA1(key);
            var messageStream = new MemoryStream(Encoding.UTF8.GetBytes(message));
            // The message is UTF-8 encoded first. The 20-byte HMAC-SHA1 result becomes 40
            // lowercase hex characters.
            return sha1.ComputeHash(messageStream).Aggregate("", (s, e) => s + string.Format("{0:x2}", e), s => s);
        }

        public static string HmacSha256HashHex(byte[] key, string message)
        {
            var hmacsha256 = new HMACSHA256(key);
            var messageStream = new MemoryStream(Encoding.UTF8.GetBytes(message));
            // Same as the SHA1 variant above, but the 32-byte result gives 64 lowercase hex
            // characters.
            return hmacsha256.ComputeHash(messageStream).Aggregate("", (s, e) => s + string.Format("{0:x2}", e), s => s);
        }
        public static string Sha256Hash(string input)
        {
            var bytes = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes(input));
            // The digest is written as lowercase hex, two characters per byte: 64 for SHA256.
            return string.Join("", bytes.Select(b => b.ToString("x2")).ToArray());
        }
        public static string Sha1Hash(string input)
        {
            var bytes = new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(input));
            // The SHA1 digest gives 20 bytes, so the result is 40 lowercase hex characters.
            return string.Join("", bytes.Select(b => b.ToString("x2")).ToArray());
        }
        public static bool EncryptMessage(byte[] key, byte[] iv, string plaintext, out string cipherText, out string error)
        {
            bool ret = true;

            error = "";
            cipherText = "";
            try
            {
                using (var aesManaged = new AesManaged())
                {
                    aesManaged.Key = key;
                    aesManaged.IV = iv;
                    aesManaged.Mode = CipherMode.CBC;
                    // Zero padding fills the last block with zero bytes up to 16. For example, a
                    // 20-byte text becomes 32 bytes of ciphertext, which is 44 Base64 characters,
                    // while a 16-byte text gets no padding at all.
                    aesManaged.Padding = PaddingMode.Zeros;

                    var encryptor = aesManaged.CreateEncryptor(aesManaged.Key, aesManaged.IV);

                    using (var msEncrypt = new MemoryStream())
                    {
                        using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // Closing the writer also closes the CryptoStream, which writes the
                            // final block. That is why msEncrypt is read only after this using
                            // ends; ToArray still works on the closed MemoryStream.
                            using (var swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plaintext);
                            }
                            var encrypted = msEncrypt.ToArray();

                            cipherText = System.Convert.ToBase64String(encrypted);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
                error = "Error encrypting the command: " + ex.Message;
            }
            return ret;
        }

        public static bool DecryptMessage(byte[] key, byte[] iv, string cipherText, out string plaintext, out string error)
        {
            bool ret = true;

            error = "";
            plaintext = "";

            byte[] ciphertextBytes = Convert.FromBase64String(cipherText);

            try
            {
                using (var aesManaged = new AesManaged())
                {
                    aesManaged.Key = key;
                    aesManaged.IV = iv;
                    aesManaged.Mode = CipherMode.CBC;
                    // This must match the settings used when encrypting. With zero padding,
                    // nothing is stripped on decryption, so the zero bytes that were added can
                    // remain at the end of plaintext.
                    aesManaged.Padding = PaddingMode.Zeros;

                    var transform = aesManaged.CreateDecryptor(aesManaged.Key, aesManaged.IV);

                    using (var fromEncryptMemoryStream = new MemoryStream(ciphertextBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fromEncryptMemoryStream, transform, CryptoStreamMode.Read))
                        {
                            using (var streamReader = new StreamReader(cryptoStream))
                            {
                                plaintext = streamReader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
                error = "Error decrypting the message: " + ex.Message;
            }
            return ret;
        }
    }
}
