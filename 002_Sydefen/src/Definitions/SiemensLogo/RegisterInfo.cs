namespace Sydefen.Definitions.SiemensLogo
{
    /// <summary>
    /// The state of one LOGO! register (area and 0-based number): its last value (a bool or a
    /// 16-bit word) and when it was last read and written, whether a write is pending.
    /// </summary>
    public class RegisterInfo
    {
        public RegisterInfo(ObjectType type, ushort number)
        {
            Type = type;
            Number = number;
        }

        public ObjectType Type { get; set; }

        public ushort Number { get; set; }

        public object LastValueAsBoolOrUint16 { get; set; }

        public bool WriteRequestPending { get; set; }

        public int LastWriteTimeStamp { get; set; }

        public int LastReadStartTimeStamp { get; set; }
    }
}
