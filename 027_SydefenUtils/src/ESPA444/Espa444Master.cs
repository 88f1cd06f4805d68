using Sydefen.Definitions;

namespace Sydefen.Utils.ESPA444
{
    /// <summary>
    /// Bus roles during ESPA 4.4.4 polling; odd values mean this device is involved and the next
    /// even value means another device holds that role.
    /// </summary>
    public enum MainStates : int
    {
        /// <summary>
        /// System is in idle.
        /// </summary>
        IDLE = 0,
        /// <summary>
        /// This device generates SOH
        /// </summary>
        POLLING_DEVICE_ADDRESSED = 1,
        /// <summary>
        /// This device generates SOH and addressed by other device
        /// </summary>
        POLLING_OTHER_DEVICE_ADDRESSED = 2,
        /// <summary>
        /// This device generates SOH and receives ETX
        /// </summary>
        DEVICE_IS_TEMPORARRY_MASTER = 3,
        /// <summary>
        /// This device generates SOH and receives ETX and addressed by other device
        /// </summary>
        OTHER_DEVICE_IS_TEMPORARRY_MASTER = 4,
        /// <summary>
        /// This device generates ACK
        /// </summary>
        DEVICE_ADDRESSED_AS_SLAVE = 5,     // ACK
        /// <summary>
        /// This device generates ACK and addressed by other device
        /// </summary>
        OTHER_DEVICE_ADDRESSED_AS_SLAVE = 6, // NAK
        /// <summary>
        /// This device addressed by master and generates ACK, STX ...
        /// </summary>
        DEVICE_IS_SLAVE = 7,
        /// <summary>
        /// Other device addressed by master and generates ACK, STX, ...
        /// </summary>
        OTHER_DEVICE_IS_SLAVE = 8
    };

    /// <summary>
    /// Stages of receiving one block, in arrival order: header, data identifier, data, then the
    /// block check character.
    /// </summary>
    public enum BlockStates : int
    {
        Idle,
        ReceivingHeader,
        ReceivingDataIdentifier,
        ReceivingData,
        WaitForBCC
    };

    /// <summary>
    /// “Control signals” are features that are built into the data that the Master Device transmits (Destination System or other devices in this case) and they help to ensure that the specific data packages were received correctly.
    /// </summary>
    public enum ControlSignals : int
    {
        /// <summary>
        /// start of header
        /// </summary>
        SOH = 0x01,
        /// <summary>
        /// start of text
        /// </summary>
        STX = 0x02,
        /// <summary>
        /// end of text
        /// </summary>
        ETX = 0x03,
        /// <summary>
        /// end of transmission
        /// </summary>
        EOT = 0x04,
        /// <summary>
        /// enquiry for addressed device
        /// </summary>
        ENQ = 0x05,
        /// <summary>
        /// acknowledge
        /// </summary>
        ACK = 0x06,
        /// <summary>
        /// negative acknowledge
        /// </summary>
        NAK = 0x15,
        /// <summary>
        /// record separator
        /// </summary>
        RS = 0x1E,
        /// <summary>
        /// unit separator
        /// </summary>
        US = 0x1F
    };

    /// <summary>
    /// Numbered header types; NoOfTypes is a count sentinel and must stay last and one above the
    /// highest real type.
    /// </summary>
    public enum HeaderTypes : int     // currently supported!
    {
        None = 0,
        CallToPager = 1,
        StatusInformation = 2,
        StatusRequest = 3,
        CallToSubscriberLine = 4,
        OtherInformation = 5,
        NoOfTypes = 6,
        // The names the ESPA components use for the call to pager.
        _Call_To_Pager = CallToPager,
        T01_CallToPager = CallToPager
    };

    /// <summary>
    /// Record data identifiers; NoOfTypes is a count sentinel, so add new identifiers before it and
    /// bump it.
    /// </summary>
    public enum RecordTypesDataIdentifier : int // currently supported!
    {
        None = 0,
        CallAddress = 1,
        DisplayMessage = 2,
        BeepCoding = 3,
        CallType = 4,
        NumberOfTransmissions = 5,
        Priority = 6,
        CallStatus = 7,
        SystemStatus = 8,
        NoOfTypes = 9,
        // The names the ESPA master and slave use for the records they read.
        _Call_Address = CallAddress,
        _Message_Display___pager_number = DisplayMessage,
        _Call_Type = CallType,
        T01_Chn = CallAddress,
        T02_MesText = DisplayMessage,
        T04_Typ = CallType
    };

    /// <summary>
    /// Event delegates raised by the ESPA 4.4.4 master for debug output, polling, received messages
    /// and return to idle.
    /// </summary>
    public delegate void Espa444MasterDebugMessagesDelegate(Espa444MasterDebugMessagesEventArgs Args);
    public delegate void Espa444MasterPollingDelegate(Espa444MasterPollingEventArgs Args);
    public delegate void Espa444MessageReceivedDelegate(Espa444MessageReceivedEventArgs Args);
    public delegate void Espa444SetToIdleReceivedDelegate(Espa444SetToIdleEventArgs Args);
}
