// Stand-in for lib60870.NET (lib60870.CS101): type identifications, causes of transmission, the application layer
// parameters, time tags (CP16/CP24/CP56Time2a) and quality/value codes of IEC 60870-5-101/104.
using System;
using System.Globalization;

namespace lib60870
{
    /// <summary>A frame or ASDU could not be decoded.</summary>
    public class ASDUParsingException : Exception
    {
        public ASDUParsingException(string message) : base(message) { }
    }

    /// <summary>Thrown when an information object does not fit the ASDU.</summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message) { }
    }
}

namespace lib60870.CS101
{
    public enum TypeID : byte
    {
        M_SP_NA_1 = 1, M_SP_TA_1 = 2, M_DP_NA_1 = 3, M_DP_TA_1 = 4, M_ST_NA_1 = 5, M_ST_TA_1 = 6, M_BO_NA_1 = 7, M_BO_TA_1 = 8,
        M_ME_NA_1 = 9, M_ME_TA_1 = 10, M_ME_NB_1 = 11, M_ME_TB_1 = 12, M_ME_NC_1 = 13, M_ME_TC_1 = 14, M_IT_NA_1 = 15, M_IT_TA_1 = 16,
        M_ME_ND_1 = 21, M_SP_TB_1 = 30, M_DP_TB_1 = 31, M_ST_TB_1 = 32, M_BO_TB_1 = 33, M_ME_TD_1 = 34, M_ME_TE_1 = 35, M_ME_TF_1 = 36,
        M_IT_TB_1 = 37,
        C_SC_NA_1 = 45, C_DC_NA_1 = 46, C_RC_NA_1 = 47, C_SE_NA_1 = 48, C_SE_NB_1 = 49, C_SE_NC_1 = 50, C_BO_NA_1 = 51,
        C_SC_TA_1 = 58, C_DC_TA_1 = 59, C_RC_TA_1 = 60, C_SE_TA_1 = 61, C_SE_TB_1 = 62, C_SE_TC_1 = 63, C_BO_TA_1 = 64,
        M_EI_NA_1 = 70,
        C_IC_NA_1 = 100, C_CI_NA_1 = 101, C_RD_NA_1 = 102, C_CS_NA_1 = 103, C_TS_NA_1 = 104, C_RP_NA_1 = 105, C_CD_NA_1 = 106,
        C_TS_TA_1 = 107,
        P_ME_NA_1 = 110, P_ME_NB_1 = 111, P_ME_NC_1 = 112, P_AC_NA_1 = 113
    }

    public enum CauseOfTransmission : byte
    {
        PERIODIC = 1, BACKGROUND_SCAN = 2, SPONTANEOUS = 3, INITIALIZED = 4, REQUEST = 5, ACTIVATION = 6, ACTIVATION_CON = 7,
        DEACTIVATION = 8, DEACTIVATION_CON = 9, ACTIVATION_TERMINATION = 10, RETURN_INFO_REMOTE = 11, RETURN_INFO_LOCAL = 12,
        FILE_TRANSFER = 13, INTERROGATED_BY_STATION = 20,
        INTERROGATED_BY_GROUP_1 = 21, INTERROGATED_BY_GROUP_2 = 22, INTERROGATED_BY_GROUP_3 = 23, INTERROGATED_BY_GROUP_4 = 24,
        INTERROGATED_BY_GROUP_5 = 25, INTERROGATED_BY_GROUP_6 = 26, INTERROGATED_BY_GROUP_7 = 27, INTERROGATED_BY_GROUP_8 = 28,
        INTERROGATED_BY_GROUP_9 = 29, INTERROGATED_BY_GROUP_10 = 30, INTERROGATED_BY_GROUP_11 = 31, INTERROGATED_BY_GROUP_12 = 32,
        INTERROGATED_BY_GROUP_13 = 33, INTERROGATED_BY_GROUP_14 = 34, INTERROGATED_BY_GROUP_15 = 35, INTERROGATED_BY_GROUP_16 = 36,
        REQUESTED_BY_GENERAL_COUNTER = 37, REQUESTED_BY_GROUP_1_COUNTER = 38, REQUESTED_BY_GROUP_2_COUNTER = 39,
        REQUESTED_BY_GROUP_3_COUNTER = 40, REQUESTED_BY_GROUP_4_COUNTER = 41,
        UNKNOWN_TYPE_ID = 44, UNKNOWN_CAUSE_OF_TRANSMISSION = 45, UNKNOWN_COMMON_ADDRESS_OF_ASDU = 46, UNKNOWN_INFORMATION_OBJECT_ADDRESS = 47
    }

    /// <summary>Sizes of the ASDU fields and the largest ASDU.</summary>
    public class ApplicationLayerParameters
    {
        public int SizeOfTypeId { get; set; } = 1;
        public int SizeOfVSQ { get; set; } = 1;
        /// <summary>1, or 2 with the originator address.</summary>
        public int SizeOfCOT { get; set; } = 2;
        public int OA { get; set; }
        /// <summary>1 or 2 bytes of common address.</summary>
        public int SizeOfCA { get; set; } = 2;
        /// <summary>1, 2 or 3 bytes of information object address.</summary>
        public int SizeOfIOA { get; set; } = 3;
        public int MaxAsduLength { get; set; } = 249;

        public ApplicationLayerParameters Clone()
        {
            return (ApplicationLayerParameters)MemberwiseClone();
        }
    }

    public enum DoublePointValue { INTERMEDIATE = 0, OFF = 1, ON = 2, INDETERMINATE = 3 }

    public enum StepCommandValue { INVALID_0 = 0, LOWER = 1, HIGHER = 2, INVALID_3 = 3 }

    /// <summary>Quality descriptor (QDS/SIQ/DIQ quality bits).</summary>
    public class QualityDescriptor
    {
        public QualityDescriptor() { }
        public QualityDescriptor(byte encodedValue) { EncodedValue = (byte)(encodedValue & 0xF1); }

        public byte EncodedValue { get; set; }
        public bool Overflow { get { return Bit(0x01); } set { Set(0x01, value); } }
        public bool Blocked { get { return Bit(0x10); } set { Set(0x10, value); } }
        public bool Substituted { get { return Bit(0x20); } set { Set(0x20, value); } }
        public bool Invalid { get { return Bit(0x80); } set { Set(0x80, value); } }

        public static QualityDescriptor INVALID() { return new QualityDescriptor(0x80); }

        private bool Bit(int mask) { return (EncodedValue & mask) != 0; }
        private void Set(int mask, bool on) { EncodedValue = (byte)(on ? EncodedValue | mask : EncodedValue & ~mask); }
        public override string ToString() { return "0x" + EncodedValue.ToString("X2"); }
    }

    /// <summary>Binary counter reading (BCR): value, sequence number and flags.</summary>
    public class BinaryCounterReading
    {
        public int Value { get; set; }
        /// <summary>Sequence number 0..31.</summary>
        public int SequenceNumber { get; set; }
        public bool Carry { get; set; }
        public bool Adjusted { get; set; }
        public bool Invalid { get; set; }

        internal byte Flags
        {
            get { return (byte)((SequenceNumber & 0x1F) | (Carry ? 0x20 : 0) | (Adjusted ? 0x40 : 0) | (Invalid ? 0x80 : 0)); }
            set { SequenceNumber = value & 0x1F; Carry = (value & 0x20) != 0; Adjusted = (value & 0x40) != 0; Invalid = (value & 0x80) != 0; }
        }
    }

    /// <summary>Two-octet binary time: milliseconds (e.g. of a delay).</summary>
    public class CP16Time2a
    {
        public CP16Time2a(int elapsedTimeInMs) { ElapsedTimeInMs = elapsedTimeInMs; }
        public int ElapsedTimeInMs { get; set; }
        internal byte[] Encode() { return new[] { (byte)ElapsedTimeInMs, (byte)(ElapsedTimeInMs >> 8) }; }
        internal static CP16Time2a Decode(byte[] b, int i) { return new CP16Time2a(b[i] | (b[i + 1] << 8)); }
        public override string ToString() { return ElapsedTimeInMs + " ms"; }
    }

    /// <summary>Three-octet binary time: minute, second, millisecond.</summary>
    public class CP24Time2a
    {
        public CP24Time2a() { }
        public CP24Time2a(int minute, int second, int millisecond) { Minute = minute; Second = second; Millisecond = millisecond; }

        public int Minute { get; set; }
        public int Second { get; set; }
        public int Millisecond { get; set; }
        public bool Invalid { get; set; }
        public bool Substituted { get; set; }

        internal byte[] Encode()
        {
            int ms = Second * 1000 + Millisecond;
            return new[] { (byte)ms, (byte)(ms >> 8), (byte)((Minute & 0x3F) | (Substituted ? 0x40 : 0) | (Invalid ? 0x80 : 0)) };
        }

        internal static CP24Time2a Decode(byte[] b, int i)
        {
            int ms = b[i] | (b[i + 1] << 8);
            return new CP24Time2a(b[i + 2] & 0x3F, ms / 1000, ms % 1000) { Substituted = (b[i + 2] & 0x40) != 0, Invalid = (b[i + 2] & 0x80) != 0 };
        }

        public override string ToString() { return string.Format("{0:00}:{1:00}.{2:000}", Minute, Second, Millisecond); }
    }

    /// <summary>Seven-octet binary time: date and time with a two-digit year.</summary>
    public class CP56Time2a
    {
        public CP56Time2a() { }

        public CP56Time2a(DateTime time)
        {
            Year = time.Year % 100; Month = time.Month; DayOfMonth = time.Day; DayOfWeek = time.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)time.DayOfWeek;
            Hour = time.Hour; Minute = time.Minute; Second = time.Second; Millisecond = time.Millisecond;
        }

        public int Year { get; set; }
        public int Month { get; set; }
        public int DayOfMonth { get; set; }
        /// <summary>1 = Monday .. 7 = Sunday, 0 = not used.</summary>
        public int DayOfWeek { get; set; }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int Second { get; set; }
        public int Millisecond { get; set; }
        public bool Invalid { get; set; }
        public bool Substituted { get; set; }
        public bool SummerTime { get; set; }

        /// <summary>The time, with the two-digit year counted from <paramref name="startYear"/> (e.g. 2000).</summary>
        public DateTime GetDateTime(int startYear)
        {
            int baseCentury = startYear - startYear % 100;
            int year = baseCentury + Year;
            if (year < startYear) year += 100;
            return new DateTime(year, Month, DayOfMonth, Hour, Minute, Second, Millisecond);
        }

        public DateTime GetDateTime() { return GetDateTime(1970); }

        internal byte[] Encode()
        {
            int ms = Second * 1000 + Millisecond;
            return new[] { (byte)ms, (byte)(ms >> 8), (byte)((Minute & 0x3F) | (Substituted ? 0x40 : 0) | (Invalid ? 0x80 : 0)),
                (byte)((Hour & 0x1F) | (SummerTime ? 0x80 : 0)), (byte)((DayOfMonth & 0x1F) | ((DayOfWeek & 0x07) << 5)),
                (byte)(Month & 0x0F), (byte)(Year & 0x7F) };
        }

        internal static CP56Time2a Decode(byte[] b, int i)
        {
            int ms = b[i] | (b[i + 1] << 8);
            return new CP56Time2a
            {
                Millisecond = ms % 1000, Second = ms / 1000, Minute = b[i + 2] & 0x3F, Substituted = (b[i + 2] & 0x40) != 0, Invalid = (b[i + 2] & 0x80) != 0,
                Hour = b[i + 3] & 0x1F, SummerTime = (b[i + 3] & 0x80) != 0, DayOfMonth = b[i + 4] & 0x1F, DayOfWeek = (b[i + 4] >> 5) & 0x07,
                Month = b[i + 5] & 0x0F, Year = b[i + 6] & 0x7F
            };
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0:00}:{1:00}:{2:00}.{3:000} {4:00}/{5:00}/{6:00}{7}]", Hour, Minute, Second, Millisecond,
                DayOfMonth, Month, Year, Invalid ? " invalid" : "");
        }
    }
}
