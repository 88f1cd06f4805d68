using System;

namespace Sydefen.Utils.SMS
{
    /// <summary>
    /// Encoding of the message body; the first member is 7-bit with umlauts adapted to the GSM
    /// codepage. The PDU writes the value as its data coding scheme, so each holds that code (the
    /// 7-bit codings 0, 8-bit 4, UCS2 8); the PDU code names 7-bit Data7Bit and UCS2 UCS2.
    /// </summary>
    public enum DataEncoding
    {
        Data7BitUmlautPatchForGSMCodepage = 0,
        Default7bit = 0,
        Data7Bit = 0,
        Data8bit = 4,
        UCS2_16bit = 8,
        UCS2 = 8
    }

    /// <summary>
    /// Message content that supplies separate body bytes and user data header bytes for a PDU.
    /// </summary>
    public interface ISmsMessageContent
    {
        DataEncoding DataEncoding { get; set; }

        byte[] GetSMSBytes();
        byte[] GetUDHBytes();
    }

    public enum IndicationType
    {
        Voicemail = 0,
        FaxMessage,
        EmailMessage,
        OtherMessage
    }

    public enum MessageClass
    {
        ImmediateDisplay = 0,
        MESpecific,
        SIMSpecific,
        TESpecific
    }

    public enum MessageFormat
    {
        Pdu = 0,
        PDU = 0,
        Text
    }

    public enum MessageIndicationOperation
    {
        NotSet = 0,
        Store,
        Discard
    }

    /// <summary>
    /// Network registration states; the implicit values 0 to 5 follow the order of the +CREG status
    /// codes.
    /// </summary>
    public enum NetworkState
    {
        NotConnectedNoSearch = 0,
        ConnectedHomeNetwork,
        NotConnectedSearchInProgress,
        NotConnectedRefues,
        Unknown,
        ConnectedForeignNetwork
    }

    public delegate void PortClosedDelegate(EventArgs Args);

    /// <summary>
    /// The byte values are the GSM protocol identifier codes, which are not contiguous.
    /// </summary>
    public enum ShortMessageType : byte
    {
        ShortMessageType0 = 0x00,
        ReplaceMessageType1 = 0x01,
        ReplaceMessageType2 = 0x02,
        ReplaceMessageType3 = 0x03,
        ReplaceMessageType4 = 0x04,
        ReplaceMessageType5 = 0x05,
        ReplaceMessageType6 = 0x06,
        ReplaceMessageType7 = 0x07,
        ReturnCall = 0x1F,
        MEDataDownload = 0x3D,
        MEDePersonlaization = 0x3E,
        SIMDataDownload = 0x3F
    }

    /// <summary>
    /// Message storage filter; values run from 0 to 4 in the order of the modem's numeric stat
    /// codes.
    /// </summary>
    public enum SmsStorrage
    {
        ReceivedUnread = 0,
        ReceivedRead,
        StoredUnsent,
        StoredSent,
        AllMessages
    }

    /// <summary>
    /// Telematic interworking device codes; the gaps after 0x0D and 0x11 belong to the code table.
    /// </summary>
    public enum TelematicDevice : byte
    {
        Implicit = 0x00,
        Telex = 0x01,
        Group3Telefax = 0x02,
        Group4Telefax = 0x03,
        VoiceTelephone = 0x04,
        ERMES = 0x05,
        NationalPagingSystem = 0x06,
        Videotex = 0x07,
        Teletex = 0x08,
        TeletexPSDN = 0x09,
        TeletexCSPDN = 0x0A,
        TeletexPSTN = 0x0B,
        TeletexISDN = 0x0C,
        UCI = 0x0D,
        MessageHandlingFacility = 0x10,
        X400 = 0x11,
        Email = 0x12,
        GSMMobileStation = 0x1F
    }
}
