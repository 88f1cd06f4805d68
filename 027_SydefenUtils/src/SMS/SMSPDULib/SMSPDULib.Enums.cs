namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// Values are status report codes; only these three are named.
    /// </summary>
    public enum ReportStatus
    {
        NoResponseFromSME = 0x62,
        NotSend = 0x60,
        Success = 0x00
    }

    public enum SMSDirection
    {
        Received = 0,
        Submited = 1
    }

    // SMSType (SMS, StatusReport) stands with the other PDU kinds in SMSPDULib.cs.

    /// <summary>
    /// Bit values of the validity period format field in the first PDU octet, so they are not
    /// sequential.
    /// </summary>
    public enum ValidityPeriodFormat
    {
        FieldNotPresent = 0x00,
        Relative = 0x10,
        Enhanced = 0x08,
        Absolute = 0x18
    }
}
