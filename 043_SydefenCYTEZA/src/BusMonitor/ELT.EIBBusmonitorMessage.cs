/*
 * Creates bus monitor entries for telegrams this program sends itself, so they can be listed next
 * to received ones. An entry holds a destination group address and payload, or is an ACK marker,
 * and is timestamped when it is created. Its source, APCI value and priority are fixed. The entry
 * is serializable: it writes four named values and, when reading, also accepts a layout that
 * stored date and time as separate strings. Display formats are set in the static constructor and
 * can be replaced from resources.
 */
namespace Sydefen.CYTEZA.BusMonitor
{

    using System;
    using System.Runtime.Serialization;
    using Sydefen.Utils.StaticFunctions;
    using Sydefen.Definitions;


    [Serializable()]
    /**
     * Klasse wird von FT12-Busmonitor verwendet um Outgoing-Nachricht anzeigen zu können.
     */
    public class EIBBusmonitorMessageImplOutgoing : EIBBusmonitorMessage, ISerializable
    {
        /// <summary>
        /// Format strings for the display properties below. They are assigned in the static
        /// constructor, so they are set before any instance is used.
        /// </summary>
        static string ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_137_0_0x2;
        static string ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_0_write_object_value;
        static string ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_1_0d2;
        static string ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_50_0_hhmmss;
        static string ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_109_0_lokal;
        static string ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_49_0_dhhmmss;

        protected byte[] _DestGroupAddr;
        protected bool _IsACK;
        protected byte[] _Payload = new byte[0];
        /// <summary>
        /// Taken when the object is built, so a live entry carries its creation time. The
        /// deserializing constructor overwrites it.
        /// </summary>
        System.DateTime _DateTimeReceived = System.DateTime.Now;

        //Convert to deserialize class
        public EIBBusmonitorMessageImplOutgoing(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the names GetObjectData writes, or GetValue throws.
            _DestGroupAddr = (byte[])info.GetValue("_DestGroupAddr", typeof(byte[]));
            _Payload = (byte[])info.GetValue("_Payload", typeof(byte[]));
            _IsACK = (bool)info.GetValue("_IsACK", typeof(bool));

            // An older layout has no "_DateTimeReceived" value, so the failed lookup falls back to
            // the "d" and "t" strings.
            try
            {
                _DateTimeReceived = (System.DateTime)info.GetValue("_DateTimeReceived", typeof(System.DateTime));
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Member _DateTimeReceived bnot found. " + e.Message);
                var tmp_date = (string)info.GetValue("d", typeof(string));
                var tmp_time = (string)info.GetValue("t", typeof(string));
                // Parsing the time alone gives today's date with that time of day. The
                // day-of-month from "d" is applied next.
                _DateTimeReceived = DateTime.Parse(tmp_time);

                // "d" is expected to look like "day-HH:mm:ss". With no '-', IndexOf returns -1 and
                // Substring throws.
                int min = tmp_date.IndexOf("-");
                int day = Convert.ToInt32(tmp_date.Substring(0, min), 10);
                // A stored day after today's day is taken as last month. For example, on the 3rd a
                // stored day of 28 becomes the 28th of the previous month. A stored day of 2 gives
                // AddDays(2-3), which is yesterday.
                if (day > _DateTimeReceived.Day)
                {
                    _DateTimeReceived = _DateTimeReceived.AddMonths(-1);
                    _DateTimeReceived = _DateTimeReceived.AddDays(day - _DateTimeReceived.Day);
                }
                else
                {
                    _DateTimeReceived = _DateTimeReceived.AddDays(day - _DateTimeReceived.Day);
                }
            }
        }

        //Serialize
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialization of class
            info.AddValue("_DestGroupAddr", _DestGroupAddr);
            // The key names written here are the ones the deserializing constructor reads back.
            info.AddValue("_Payload", _Payload);
            info.AddValue("_IsACK", _IsACK);
            info.AddValue("_DateTimeReceived", _DateTimeReceived);
        }

        /// <summary>
        /// The defaults are assigned first, so every field has a value even if InitStaticStrings
        /// finds no replacement.
        /// </summary>
        static EIBBusmonitorMessageImplOutgoing()
        {
            ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_137_0_0x2 = "{0:x2}";
            ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_0_write_object_value = "Write Object Value:";
            ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_1_0d2 = "{0:d2}";
            ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_50_0_hhmmss = "HH:mm:ss";
            ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_109_0_lokal = "-lokal-";
            ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_49_0_dhhmmss = "d-HH:mm:ss";
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());

            global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_137_0_0x2", ref ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_137_0_0x2);
            global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_0_write_object_value", ref ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_0_write_object_value);
            global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_1_0d2", ref ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_1_0d2);
            global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_50_0_hhmmss", ref ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_50_0_hhmmss);
            global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_109_0_lokal", ref ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_109_0_lokal);
            global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_49_0_dhhmmss", ref ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_49_0_dhhmmss);
        }

        /// <summary>
        /// Keeps the given arrays as they are. Later changes to them by the caller show up in this
        /// entry.
        /// </summary>
        public EIBBusmonitorMessageImplOutgoing(byte[] destGroupAddr, byte[] payload)
        {
            _Payload = payload;
            _DestGroupAddr = destGroupAddr;
        }

        /// <summary>
        /// Builds an ACK marker with no destination and an empty payload.
        /// </summary>
        public EIBBusmonitorMessageImplOutgoing(bool ack)
        {
            _IsACK = true;
        }

        /// <summary>
        /// Outgoing entries count as status messages only when they are ACK markers.
        /// </summary>
        public bool IsStatusMessage
        {
            get { return _IsACK; }
        }

        public bool IsACK
        {
            get { return _IsACK; }
        }


        /// <summary>
        /// Always LOW, while the wrapper for received messages in EIBBusmonitorMessageImpl always
        /// reports HIGH.
        /// </summary>
        public BusmonitorMessagePriority Priority
        {
            get
            {
                return BusmonitorMessagePriority.LOW;
            }
        }

        /// <summary>
        /// "d-HH:mm:ss" puts the day of the month without a leading zero first. For example, the
        /// 5th at 14:03:09 gives "5-14:03:09", the same shape the fallback deserialization parses.
        /// </summary>
        public string DateReceivedSpecialFormat
        {
            get { return _DateTimeReceived.ToString(ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_49_0_dhhmmss); }
        }

        public string TimeReceived
        {
            get { return _DateTimeReceived.ToString(ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_50_0_hhmmss); }
        }

        public DateTime DateTimeReceived
        {
            get
            {
                return _DateTimeReceived;
            }
        }

        public string DestinationGroupAddr(bool threeStages)
        {
            return GAUtils.GroupAddrToString(_DestGroupAddr, threeStages);
        }

        public string DestinationAddrString(bool threeStages)
        {
            return DestinationGroupAddr(threeStages);
        }

        public byte[] DestinationAddrByteArray
        {
            get { return _DestGroupAddr; }
        }

        public bool IsDestinationGroupAddr
        {
            get { return true; }
        }

        /// <summary>
        /// Source is always the fixed "-lokal-" text, since the telegram came from this program.
        /// </summary>
        public string SourceAddrString
        {
            get { return ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_109_0_lokal; }
        }

        /// <summary>
        /// A new two-byte zero array on each read, so callers cannot change a shared instance.
        /// </summary>
        public byte[] SourceAddrByteArray
        {
            get { return new byte[0x2]; }
        }

        public int ACPI
        {
            get { return 0x2; }
        }

        /// <summary>
        /// With ACPI fixed at 2 and the "{0:d2}" format, this reads "Write Object Value:02".
        /// </summary>
        public string ACPIAsString
        {
            get { return ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_0_write_object_value + string.Format(ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_125_1_0d2, ACPI); }
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits with no separator. For example, {0x1F, 0x0A}
        /// gives "1f0a", and an empty payload gives "".
        /// </summary>
        public string PayloadHex
        {
            get
            {
                string ret = "";

                foreach (byte b in Payload)
                {
                    ret += string.Format(ELT_EIBBusmonitorMessage_EIBBusmonitorMessageImplOutgoing_137_0_0x2, b);
                }

                return ret;
            }
        }

        public byte[] Payload
        {
            get
            {
                return _Payload;
            }
        }

    }


}
