// Stand-in for lib60870.NET (lib60870.CS101): information objects of IEC 60870-5-101/104 with their element
// encoding (SIQ, DIQ, VTI, BSI, NVA, SVA, IEEE float, BCR, SCO, DCO, RCO, QOS, QOI, QCC, QRP, QPM, QPA, COI and the
// CP24/CP56 time tags).
using System;
using System.Collections.Generic;

namespace lib60870.CS101
{
    internal static class Enc
    {
        public static void U16(List<byte> f, int v) { f.Add((byte)v); f.Add((byte)(v >> 8)); }
        public static void U32(List<byte> f, uint v) { f.Add((byte)v); f.Add((byte)(v >> 8)); f.Add((byte)(v >> 16)); f.Add((byte)(v >> 24)); }
        public static void Float(List<byte> f, float v) { byte[] b = BitConverter.GetBytes(v); if (!BitConverter.IsLittleEndian) Array.Reverse(b); f.AddRange(b); }
        public static short S16(byte[] b, int i) { return (short)(b[i] | (b[i + 1] << 8)); }
        public static uint U32(byte[] b, int i) { return (uint)(b[i] | (b[i + 1] << 8) | (b[i + 2] << 16) | (b[i + 3] << 24)); }
        public static float Float(byte[] b, int i) { var t = new byte[4]; Array.Copy(b, i, t, 0, 4); if (!BitConverter.IsLittleEndian) Array.Reverse(t); return BitConverter.ToSingle(t, 0); }

        /// <summary>Normalized value -1 .. +1-2^-15 as a 16-bit two's complement.</summary>
        public static void Nva(List<byte> f, float v)
        {
            int raw = (int)Math.Round(v * 32768.0);
            if (raw > 32767) raw = 32767;
            if (raw < -32768) raw = -32768;
            U16(f, raw);
        }

        public static float Nva(byte[] b, int i) { return S16(b, i) / 32768f; }
    }

    public abstract class InformationObject
    {
        protected InformationObject(int ioa) { ObjectAddress = ioa; }

        public int ObjectAddress { get; set; }
        public abstract TypeID Type { get; }
        /// <summary>True if the type may be sent in a sequence (SQ=1) ASDU.</summary>
        public virtual bool SupportsSequence { get { return false; } }

        internal abstract void EncodeElement(List<byte> frame);

        internal int ElementSize { get { var l = new List<byte>(); EncodeElement(l); return l.Count; } }

        public override string ToString() { return Type + " IOA=" + ObjectAddress; }

        /// <summary>Decodes the element of a type that starts at <paramref name="i"/>; <paramref name="length"/> gives its size.</summary>
        internal static InformationObject Decode(TypeID type, int ioa, byte[] b, int i, out int length)
        {
            length = SizeOf(type);
            if (length < 0)
                throw new ASDUParsingException("Unsupported type " + type);
            if (i + length > b.Length)
                throw new ASDUParsingException("Information object of " + type + " is truncated.");
            var q = new QualityDescriptor(0);
            switch (type)
            {
                case TypeID.M_SP_NA_1: return new SinglePointInformation(ioa, (b[i] & 1) != 0, new QualityDescriptor(b[i]));
                case TypeID.M_SP_TA_1: return new SinglePointWithCP24Time2a(ioa, (b[i] & 1) != 0, new QualityDescriptor(b[i]), CP24Time2a.Decode(b, i + 1));
                case TypeID.M_SP_TB_1: return new SinglePointWithCP56Time2a(ioa, (b[i] & 1) != 0, new QualityDescriptor(b[i]), CP56Time2a.Decode(b, i + 1));
                case TypeID.M_DP_NA_1: return new DoublePointInformation(ioa, (DoublePointValue)(b[i] & 3), new QualityDescriptor(b[i]));
                case TypeID.M_DP_TA_1: return new DoublePointWithCP24Time2a(ioa, (DoublePointValue)(b[i] & 3), new QualityDescriptor(b[i]), CP24Time2a.Decode(b, i + 1));
                case TypeID.M_DP_TB_1: return new DoublePointWithCP56Time2a(ioa, (DoublePointValue)(b[i] & 3), new QualityDescriptor(b[i]), CP56Time2a.Decode(b, i + 1));
                case TypeID.M_ST_NA_1: return new StepPositionInformation(ioa, Vti(b[i]), (b[i] & 0x80) != 0, new QualityDescriptor(b[i + 1]));
                case TypeID.M_ST_TA_1: return new StepPositionWithCP24Time2a(ioa, Vti(b[i]), (b[i] & 0x80) != 0, new QualityDescriptor(b[i + 1]), CP24Time2a.Decode(b, i + 2));
                case TypeID.M_ST_TB_1: return new StepPositionWithCP56Time2a(ioa, Vti(b[i]), (b[i] & 0x80) != 0, new QualityDescriptor(b[i + 1]), CP56Time2a.Decode(b, i + 2));
                case TypeID.M_BO_NA_1: return new Bitstring32(ioa, Enc.U32(b, i), new QualityDescriptor(b[i + 4]));
                case TypeID.M_BO_TA_1: return new Bitstring32WithCP24Time2a(ioa, Enc.U32(b, i), new QualityDescriptor(b[i + 4]), CP24Time2a.Decode(b, i + 5));
                case TypeID.M_BO_TB_1: return new Bitstring32WithCP56Time2a(ioa, Enc.U32(b, i), new QualityDescriptor(b[i + 4]), CP56Time2a.Decode(b, i + 5));
                case TypeID.M_ME_NA_1: return new MeasuredValueNormalized(ioa, Enc.Nva(b, i), new QualityDescriptor(b[i + 2]));
                case TypeID.M_ME_TA_1: return new MeasuredValueNormalizedWithCP24Time2a(ioa, Enc.Nva(b, i), new QualityDescriptor(b[i + 2]), CP24Time2a.Decode(b, i + 3));
                case TypeID.M_ME_TD_1: return new MeasuredValueNormalizedWithCP56Time2a(ioa, Enc.Nva(b, i), new QualityDescriptor(b[i + 2]), CP56Time2a.Decode(b, i + 3));
                case TypeID.M_ME_ND_1: return new MeasuredValueNormalizedWithoutQuality(ioa, Enc.Nva(b, i));
                case TypeID.M_ME_NB_1: return new MeasuredValueScaled(ioa, Enc.S16(b, i), new QualityDescriptor(b[i + 2]));
                case TypeID.M_ME_TB_1: return new MeasuredValueScaledWithCP24Time2a(ioa, Enc.S16(b, i), new QualityDescriptor(b[i + 2]), CP24Time2a.Decode(b, i + 3));
                case TypeID.M_ME_TE_1: return new MeasuredValueScaledWithCP56Time2a(ioa, Enc.S16(b, i), new QualityDescriptor(b[i + 2]), CP56Time2a.Decode(b, i + 3));
                case TypeID.M_ME_NC_1: return new MeasuredValueShort(ioa, Enc.Float(b, i), new QualityDescriptor(b[i + 4]));
                case TypeID.M_ME_TC_1: return new MeasuredValueShortWithCP24Time2a(ioa, Enc.Float(b, i), new QualityDescriptor(b[i + 4]), CP24Time2a.Decode(b, i + 5));
                case TypeID.M_ME_TF_1: return new MeasuredValueShortWithCP56Time2a(ioa, Enc.Float(b, i), new QualityDescriptor(b[i + 4]), CP56Time2a.Decode(b, i + 5));
                case TypeID.M_IT_NA_1: return new IntegratedTotals(ioa, Bcr(b, i));
                case TypeID.M_IT_TA_1: return new IntegratedTotalsWithCP24Time2a(ioa, Bcr(b, i), CP24Time2a.Decode(b, i + 5));
                case TypeID.M_IT_TB_1: return new IntegratedTotalsWithCP56Time2a(ioa, Bcr(b, i), CP56Time2a.Decode(b, i + 5));
                case TypeID.M_EI_NA_1: return new EndOfInitialization(ioa, b[i]);
                case TypeID.C_SC_NA_1: return new SingleCommand(ioa, (b[i] & 1) != 0, (b[i] & 0x80) != 0, (b[i] >> 2) & 0x1F);
                case TypeID.C_SC_TA_1: return new SingleCommandWithCP56Time2a(ioa, (b[i] & 1) != 0, (b[i] & 0x80) != 0, (b[i] >> 2) & 0x1F, CP56Time2a.Decode(b, i + 1));
                case TypeID.C_DC_NA_1: return new DoubleCommand(ioa, b[i] & 3, (b[i] & 0x80) != 0, (b[i] >> 2) & 0x1F);
                case TypeID.C_DC_TA_1: return new DoubleCommandWithCP56Time2a(ioa, b[i] & 3, (b[i] & 0x80) != 0, (b[i] >> 2) & 0x1F, CP56Time2a.Decode(b, i + 1));
                case TypeID.C_RC_NA_1: return new StepCommand(ioa, (StepCommandValue)(b[i] & 3), (b[i] & 0x80) != 0, (b[i] >> 2) & 0x1F);
                case TypeID.C_RC_TA_1: return new StepCommandWithCP56Time2a(ioa, (StepCommandValue)(b[i] & 3), (b[i] & 0x80) != 0, (b[i] >> 2) & 0x1F, CP56Time2a.Decode(b, i + 1));
                case TypeID.C_SE_NA_1: return new SetpointCommandNormalized(ioa, Enc.Nva(b, i), new SetpointCommandQualifier(b[i + 2]));
                case TypeID.C_SE_TA_1: return new SetpointCommandNormalizedWithCP56Time2a(ioa, Enc.Nva(b, i), new SetpointCommandQualifier(b[i + 2]), CP56Time2a.Decode(b, i + 3));
                case TypeID.C_SE_NB_1: return new SetpointCommandScaled(ioa, new ScaledValue(Enc.S16(b, i)), new SetpointCommandQualifier(b[i + 2]));
                case TypeID.C_SE_TB_1: return new SetpointCommandScaledWithCP56Time2a(ioa, new ScaledValue(Enc.S16(b, i)), new SetpointCommandQualifier(b[i + 2]), CP56Time2a.Decode(b, i + 3));
                case TypeID.C_SE_NC_1: return new SetpointCommandShort(ioa, Enc.Float(b, i), new SetpointCommandQualifier(b[i + 4]));
                case TypeID.C_SE_TC_1: return new SetpointCommandShortWithCP56Time2a(ioa, Enc.Float(b, i), new SetpointCommandQualifier(b[i + 4]), CP56Time2a.Decode(b, i + 5));
                case TypeID.C_BO_NA_1: return new Bitstring32Command(ioa, Enc.U32(b, i));
                case TypeID.C_BO_TA_1: return new Bitstring32CommandWithCP56Time2a(ioa, Enc.U32(b, i), CP56Time2a.Decode(b, i + 4));
                case TypeID.C_IC_NA_1: return new InterrogationCommand(ioa, b[i]);
                case TypeID.C_CI_NA_1: return new CounterInterrogationCommand(ioa, b[i]);
                case TypeID.C_RD_NA_1: return new ReadCommand(ioa);
                case TypeID.C_CS_NA_1: return new ClockSynchronizationCommand(ioa, CP56Time2a.Decode(b, i));
                case TypeID.C_RP_NA_1: return new ResetProcessCommand(ioa, b[i]);
                case TypeID.C_CD_NA_1: return new DelayAcquisitionCommand(ioa, CP16Time2a.Decode(b, i));
                case TypeID.P_ME_NA_1: return new ParameterNormalizedValue(ioa, Enc.Nva(b, i), b[i + 2]);
                case TypeID.P_ME_NB_1: return new ParameterScaledValue(ioa, new ScaledValue(Enc.S16(b, i)), b[i + 2]);
                case TypeID.P_ME_NC_1: return new ParameterFloatValue(ioa, Enc.Float(b, i), b[i + 4]);
                case TypeID.P_AC_NA_1: return new ParameterActivation(ioa, b[i]);
                default: throw new ASDUParsingException("Unsupported type " + type);
            }
        }

        private static int Vti(byte b) { int v = b & 0x7F; return (v & 0x40) != 0 ? v - 128 : v; }

        private static BinaryCounterReading Bcr(byte[] b, int i)
        {
            var bcr = new BinaryCounterReading { Value = (int)Enc.U32(b, i) };
            bcr.Flags = b[i + 4];
            return bcr;
        }

        /// <summary>Size of the element (without the address) of a type; -1 if unknown.</summary>
        internal static int SizeOf(TypeID type)
        {
            switch (type)
            {
                case TypeID.M_SP_NA_1: case TypeID.M_DP_NA_1: case TypeID.M_EI_NA_1: case TypeID.C_SC_NA_1: case TypeID.C_DC_NA_1:
                case TypeID.C_RC_NA_1: case TypeID.C_IC_NA_1: case TypeID.C_CI_NA_1: case TypeID.C_RP_NA_1: case TypeID.P_AC_NA_1: return 1;
                case TypeID.C_RD_NA_1: return 0;
                case TypeID.M_ST_NA_1: case TypeID.M_ME_ND_1: case TypeID.C_CD_NA_1: return 2;
                case TypeID.M_ME_NA_1: case TypeID.M_ME_NB_1: case TypeID.C_SE_NA_1: case TypeID.C_SE_NB_1: case TypeID.P_ME_NA_1: case TypeID.P_ME_NB_1: return 3;
                case TypeID.M_SP_TA_1: case TypeID.M_DP_TA_1: case TypeID.C_BO_NA_1: return 4;
                case TypeID.M_ST_TA_1: case TypeID.M_BO_NA_1: case TypeID.M_ME_NC_1: case TypeID.M_IT_NA_1: case TypeID.C_SE_NC_1: case TypeID.P_ME_NC_1: return 5;
                case TypeID.M_ME_TA_1: case TypeID.M_ME_TB_1: return 6;
                case TypeID.C_CS_NA_1: return 7;
                case TypeID.M_SP_TB_1: case TypeID.M_DP_TB_1: case TypeID.M_BO_TA_1: case TypeID.M_ME_TC_1: case TypeID.M_IT_TA_1:
                case TypeID.C_SC_TA_1: case TypeID.C_DC_TA_1: case TypeID.C_RC_TA_1: return 8;
                case TypeID.M_ST_TB_1: return 9;
                case TypeID.M_ME_TD_1: case TypeID.M_ME_TE_1: case TypeID.C_SE_TA_1: case TypeID.C_SE_TB_1: return 10;
                case TypeID.C_BO_TA_1: return 11;
                case TypeID.M_BO_TB_1: case TypeID.M_ME_TF_1: case TypeID.M_IT_TB_1: case TypeID.C_SE_TC_1: return 12;
                default: return -1;
            }
        }
    }

    #region monitor direction

    public class SinglePointInformation : InformationObject
    {
        public SinglePointInformation(int ioa, bool value, QualityDescriptor quality) : base(ioa) { Value = value; Quality = quality ?? new QualityDescriptor(); }
        public bool Value { get; set; }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_SP_NA_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { f.Add((byte)((Quality.EncodedValue & 0xF0) | (Value ? 1 : 0))); }
    }

    public class SinglePointWithCP24Time2a : SinglePointInformation
    {
        public SinglePointWithCP24Time2a(int ioa, bool value, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_SP_TA_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class SinglePointWithCP56Time2a : SinglePointInformation
    {
        public SinglePointWithCP56Time2a(int ioa, bool value, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_SP_TB_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class DoublePointInformation : InformationObject
    {
        public DoublePointInformation(int ioa, DoublePointValue value, QualityDescriptor quality) : base(ioa) { Value = value; Quality = quality ?? new QualityDescriptor(); }
        public DoublePointValue Value { get; set; }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_DP_NA_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { f.Add((byte)((Quality.EncodedValue & 0xF0) | ((int)Value & 3))); }
    }

    public class DoublePointWithCP24Time2a : DoublePointInformation
    {
        public DoublePointWithCP24Time2a(int ioa, DoublePointValue value, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_DP_TA_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class DoublePointWithCP56Time2a : DoublePointInformation
    {
        public DoublePointWithCP56Time2a(int ioa, DoublePointValue value, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_DP_TB_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class StepPositionInformation : InformationObject
    {
        public StepPositionInformation(int ioa, int value, bool isTransient, QualityDescriptor quality) : base(ioa)
        {
            if (value < -64 || value > 63) throw new ArgumentOutOfRangeException("value", "A step position is -64..63.");
            Value = value; Transient = isTransient; Quality = quality ?? new QualityDescriptor();
        }
        public int Value { get; set; }
        public bool Transient { get; set; }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_ST_NA_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { f.Add((byte)((Value & 0x7F) | (Transient ? 0x80 : 0))); f.Add(Quality.EncodedValue); }
    }

    public class StepPositionWithCP24Time2a : StepPositionInformation
    {
        public StepPositionWithCP24Time2a(int ioa, int value, bool isTransient, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, isTransient, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ST_TA_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class StepPositionWithCP56Time2a : StepPositionInformation
    {
        public StepPositionWithCP56Time2a(int ioa, int value, bool isTransient, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, isTransient, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ST_TB_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class Bitstring32 : InformationObject
    {
        public Bitstring32(int ioa, uint value, QualityDescriptor quality) : base(ioa) { Value = value; Quality = quality ?? new QualityDescriptor(); }
        public uint Value { get; set; }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_BO_NA_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { Enc.U32(f, Value); f.Add(Quality.EncodedValue); }
    }

    public class Bitstring32WithCP24Time2a : Bitstring32
    {
        public Bitstring32WithCP24Time2a(int ioa, uint value, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_BO_TA_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class Bitstring32WithCP56Time2a : Bitstring32
    {
        public Bitstring32WithCP56Time2a(int ioa, uint value, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_BO_TB_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class MeasuredValueNormalizedWithoutQuality : InformationObject
    {
        public MeasuredValueNormalizedWithoutQuality(int ioa, float normalizedValue) : base(ioa) { NormalizedValue = normalizedValue; }
        public float NormalizedValue { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_ND_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { Enc.Nva(f, NormalizedValue); }
    }

    public class MeasuredValueNormalized : MeasuredValueNormalizedWithoutQuality
    {
        public MeasuredValueNormalized(int ioa, float value, QualityDescriptor quality) : base(ioa, value) { Quality = quality ?? new QualityDescriptor(); }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_NA_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.Add(Quality.EncodedValue); }
    }

    public class MeasuredValueNormalizedWithCP24Time2a : MeasuredValueNormalized
    {
        public MeasuredValueNormalizedWithCP24Time2a(int ioa, float value, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_TA_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class MeasuredValueNormalizedWithCP56Time2a : MeasuredValueNormalized
    {
        public MeasuredValueNormalizedWithCP56Time2a(int ioa, float value, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_TD_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    /// <summary>A scaled value (16-bit signed).</summary>
    public class ScaledValue
    {
        public ScaledValue(int value) { Value = value; }
        public int Value { get; set; }
        public override string ToString() { return Value.ToString(); }
    }

    public class MeasuredValueScaled : InformationObject
    {
        public MeasuredValueScaled(int ioa, int value, QualityDescriptor quality) : base(ioa) { ScaledValue = new ScaledValue(value); Quality = quality ?? new QualityDescriptor(); }
        public ScaledValue ScaledValue { get; set; }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_NB_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { Enc.U16(f, ScaledValue.Value); f.Add(Quality.EncodedValue); }
    }

    public class MeasuredValueScaledWithCP24Time2a : MeasuredValueScaled
    {
        public MeasuredValueScaledWithCP24Time2a(int ioa, int value, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_TB_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class MeasuredValueScaledWithCP56Time2a : MeasuredValueScaled
    {
        public MeasuredValueScaledWithCP56Time2a(int ioa, int value, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_TE_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class MeasuredValueShort : InformationObject
    {
        public MeasuredValueShort(int ioa, float value, QualityDescriptor quality) : base(ioa) { Value = value; Quality = quality ?? new QualityDescriptor(); }
        public float Value { get; set; }
        public QualityDescriptor Quality { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_NC_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { Enc.Float(f, Value); f.Add(Quality.EncodedValue); }
    }

    public class MeasuredValueShortWithCP24Time2a : MeasuredValueShort
    {
        public MeasuredValueShortWithCP24Time2a(int ioa, float value, QualityDescriptor quality, CP24Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_TC_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class MeasuredValueShortWithCP56Time2a : MeasuredValueShort
    {
        public MeasuredValueShortWithCP56Time2a(int ioa, float value, QualityDescriptor quality, CP56Time2a timestamp) : base(ioa, value, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_ME_TF_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class IntegratedTotals : InformationObject
    {
        public IntegratedTotals(int ioa, BinaryCounterReading value) : base(ioa) { BCR = value ?? new BinaryCounterReading(); }
        public BinaryCounterReading BCR { get; set; }
        public override TypeID Type { get { return TypeID.M_IT_NA_1; } }
        public override bool SupportsSequence { get { return true; } }
        internal override void EncodeElement(List<byte> f) { Enc.U32(f, (uint)BCR.Value); f.Add(BCR.Flags); }
    }

    public class IntegratedTotalsWithCP24Time2a : IntegratedTotals
    {
        public IntegratedTotalsWithCP24Time2a(int ioa, BinaryCounterReading value, CP24Time2a timestamp) : base(ioa, value) { Timestamp = timestamp; }
        public CP24Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_IT_TA_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class IntegratedTotalsWithCP56Time2a : IntegratedTotals
    {
        public IntegratedTotalsWithCP56Time2a(int ioa, BinaryCounterReading value, CP56Time2a timestamp) : base(ioa, value) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.M_IT_TB_1; } }
        public override bool SupportsSequence { get { return false; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    /// <summary>End of initialization, with the cause of initialization (COI).</summary>
    public class EndOfInitialization : InformationObject
    {
        public EndOfInitialization(byte coi) : this(0, coi) { }
        public EndOfInitialization(int ioa, byte coi) : base(ioa) { COI = coi; }
        public byte COI { get; set; }
        public override TypeID Type { get { return TypeID.M_EI_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add(COI); }
    }

    #endregion

    #region control direction

    public class SingleCommand : InformationObject
    {
        public SingleCommand(int ioa, bool command, bool selectCommand, int qu) : base(ioa) { State = command; Select = selectCommand; QU = qu; }
        public bool State { get; set; }
        public bool Select { get; set; }
        /// <summary>Qualifier of command (0 none, 1 short pulse, 2 long pulse, 3 persistent).</summary>
        public int QU { get; set; }
        public override TypeID Type { get { return TypeID.C_SC_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add((byte)((State ? 1 : 0) | ((QU & 0x1F) << 2) | (Select ? 0x80 : 0))); }
    }

    public class SingleCommandWithCP56Time2a : SingleCommand
    {
        public SingleCommandWithCP56Time2a(int ioa, bool command, bool selectCommand, int qu, CP56Time2a timestamp) : base(ioa, command, selectCommand, qu) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_SC_TA_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class DoubleCommand : InformationObject
    {
        public const int OFF = 1;
        public const int ON = 2;

        public DoubleCommand(int ioa, int command, bool select, int quality) : base(ioa) { State = command; Select = select; QU = quality; }
        public int State { get; set; }
        public bool Select { get; set; }
        public int QU { get; set; }
        public override TypeID Type { get { return TypeID.C_DC_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add((byte)((State & 3) | ((QU & 0x1F) << 2) | (Select ? 0x80 : 0))); }
    }

    public class DoubleCommandWithCP56Time2a : DoubleCommand
    {
        public DoubleCommandWithCP56Time2a(int ioa, int command, bool select, int quality, CP56Time2a timestamp) : base(ioa, command, select, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_DC_TA_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    /// <summary>Regulating step command (RCO); shares the layout of the double command.</summary>
    public class StepCommand : DoubleCommand
    {
        public StepCommand(int ioa, StepCommandValue command, bool select, int quality) : base(ioa, (int)command, select, quality) { }
        public new StepCommandValue State { get { return (StepCommandValue)base.State; } set { base.State = (int)value; } }
        public override TypeID Type { get { return TypeID.C_RC_NA_1; } }
    }

    public class StepCommandWithCP56Time2a : StepCommand
    {
        public StepCommandWithCP56Time2a(int ioa, StepCommandValue command, bool select, int quality, CP56Time2a timestamp) : base(ioa, command, select, quality) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_RC_TA_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    /// <summary>Qualifier of a set-point command (QOS): QL 0..127 and select/execute.</summary>
    public class SetpointCommandQualifier
    {
        public SetpointCommandQualifier(byte encoded) { EncodedValue = encoded; }
        public SetpointCommandQualifier(bool select, int ql) { EncodedValue = (byte)((ql & 0x7F) | (select ? 0x80 : 0)); }
        public byte EncodedValue { get; private set; }
        public int QL { get { return EncodedValue & 0x7F; } }
        public bool Select { get { return (EncodedValue & 0x80) != 0; } }
    }

    public class SetpointCommandNormalized : InformationObject
    {
        public SetpointCommandNormalized(int ioa, float value, SetpointCommandQualifier qos) : base(ioa) { NormalizedValue = value; QOS = qos ?? new SetpointCommandQualifier(0); }
        public float NormalizedValue { get; set; }
        public SetpointCommandQualifier QOS { get; set; }
        public override TypeID Type { get { return TypeID.C_SE_NA_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.Nva(f, NormalizedValue); f.Add(QOS.EncodedValue); }
    }

    public class SetpointCommandNormalizedWithCP56Time2a : SetpointCommandNormalized
    {
        public SetpointCommandNormalizedWithCP56Time2a(int ioa, float value, SetpointCommandQualifier qos, CP56Time2a timestamp) : base(ioa, value, qos) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_SE_TA_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class SetpointCommandScaled : InformationObject
    {
        public SetpointCommandScaled(int ioa, ScaledValue value, SetpointCommandQualifier qos) : base(ioa) { ScaledValue = value; QOS = qos ?? new SetpointCommandQualifier(0); }
        public ScaledValue ScaledValue { get; set; }
        public SetpointCommandQualifier QOS { get; set; }
        public override TypeID Type { get { return TypeID.C_SE_NB_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.U16(f, ScaledValue.Value); f.Add(QOS.EncodedValue); }
    }

    public class SetpointCommandScaledWithCP56Time2a : SetpointCommandScaled
    {
        public SetpointCommandScaledWithCP56Time2a(int ioa, ScaledValue value, SetpointCommandQualifier qos, CP56Time2a timestamp) : base(ioa, value, qos) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_SE_TB_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class SetpointCommandShort : InformationObject
    {
        public SetpointCommandShort(int ioa, float value, SetpointCommandQualifier qos) : base(ioa) { Value = value; QOS = qos ?? new SetpointCommandQualifier(0); }
        public float Value { get; set; }
        public SetpointCommandQualifier QOS { get; set; }
        public override TypeID Type { get { return TypeID.C_SE_NC_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.Float(f, Value); f.Add(QOS.EncodedValue); }
    }

    public class SetpointCommandShortWithCP56Time2a : SetpointCommandShort
    {
        public SetpointCommandShortWithCP56Time2a(int ioa, float value, SetpointCommandQualifier qos, CP56Time2a timestamp) : base(ioa, value, qos) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_SE_TC_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class Bitstring32Command : InformationObject
    {
        public Bitstring32Command(int ioa, uint value) : base(ioa) { Value = value; }
        public uint Value { get; set; }
        public override TypeID Type { get { return TypeID.C_BO_NA_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.U32(f, Value); }
    }

    public class Bitstring32CommandWithCP56Time2a : Bitstring32Command
    {
        public Bitstring32CommandWithCP56Time2a(int ioa, uint value, CP56Time2a timestamp) : base(ioa, value) { Timestamp = timestamp; }
        public CP56Time2a Timestamp { get; set; }
        public override TypeID Type { get { return TypeID.C_BO_TA_1; } }
        internal override void EncodeElement(List<byte> f) { base.EncodeElement(f); f.AddRange(Timestamp.Encode()); }
    }

    public class InterrogationCommand : InformationObject
    {
        public InterrogationCommand(int ioa, byte qoi) : base(ioa) { QOI = qoi; }
        public byte QOI { get; set; }
        public override TypeID Type { get { return TypeID.C_IC_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add(QOI); }
    }

    public class CounterInterrogationCommand : InformationObject
    {
        public CounterInterrogationCommand(int ioa, byte qcc) : base(ioa) { QCC = qcc; }
        public byte QCC { get; set; }
        public override TypeID Type { get { return TypeID.C_CI_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add(QCC); }
    }

    public class ReadCommand : InformationObject
    {
        public ReadCommand(int ioa) : base(ioa) { }
        public override TypeID Type { get { return TypeID.C_RD_NA_1; } }
        internal override void EncodeElement(List<byte> f) { }
    }

    public class ClockSynchronizationCommand : InformationObject
    {
        public ClockSynchronizationCommand(int ioa, CP56Time2a time) : base(ioa) { NewTime = time; }
        public CP56Time2a NewTime { get; set; }
        public override TypeID Type { get { return TypeID.C_CS_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.AddRange(NewTime.Encode()); }
    }

    public class ResetProcessCommand : InformationObject
    {
        public ResetProcessCommand(int ioa, byte qrp) : base(ioa) { QRP = qrp; }
        public byte QRP { get; set; }
        public override TypeID Type { get { return TypeID.C_RP_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add(QRP); }
    }

    public class DelayAcquisitionCommand : InformationObject
    {
        public DelayAcquisitionCommand(int ioa, CP16Time2a delay) : base(ioa) { Delay = delay; }
        public CP16Time2a Delay { get; set; }
        public override TypeID Type { get { return TypeID.C_CD_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.AddRange(Delay.Encode()); }
    }

    public class ParameterNormalizedValue : InformationObject
    {
        public ParameterNormalizedValue(int ioa, float value, byte qpm) : base(ioa) { NormalizedValue = value; QPM = qpm; }
        public float NormalizedValue { get; set; }
        /// <summary>Qualifier of parameter of measured values.</summary>
        public byte QPM { get; set; }
        public override TypeID Type { get { return TypeID.P_ME_NA_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.Nva(f, NormalizedValue); f.Add(QPM); }
    }

    public class ParameterScaledValue : InformationObject
    {
        public ParameterScaledValue(int ioa, ScaledValue value, byte qpm) : base(ioa) { ScaledValue = value; QPM = qpm; }
        public ScaledValue ScaledValue { get; set; }
        public byte QPM { get; set; }
        public override TypeID Type { get { return TypeID.P_ME_NB_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.U16(f, ScaledValue.Value); f.Add(QPM); }
    }

    public class ParameterFloatValue : InformationObject
    {
        public ParameterFloatValue(int ioa, float value, byte qpm) : base(ioa) { Value = value; QPM = qpm; }
        public float Value { get; set; }
        public byte QPM { get; set; }
        public override TypeID Type { get { return TypeID.P_ME_NC_1; } }
        internal override void EncodeElement(List<byte> f) { Enc.Float(f, Value); f.Add(QPM); }
    }

    public class ParameterActivation : InformationObject
    {
        public ParameterActivation(int ioa, byte qpa) : base(ioa) { QPA = qpa; }
        /// <summary>Qualifier of parameter activation.</summary>
        public byte QPA { get; set; }
        public override TypeID Type { get { return TypeID.P_AC_NA_1; } }
        internal override void EncodeElement(List<byte> f) { f.Add(QPA); }
    }

    #endregion
}
