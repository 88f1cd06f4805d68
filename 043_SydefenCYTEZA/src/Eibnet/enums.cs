/*
 * Numeric codes for the Eibnet layer: connection, description, medium, host protocol, service
 * family and service type codes, plus error, result, device class and display choices. Eight enums
 * use -1 as Undefined and name no 0, so a field left at its default 0 does not equal Undefined.
 */
namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// The connection codes 0x03, 0x04, 0x06, 0x07 and 0x08 equal the SvcFamily codes for device
    /// management, tunneling, remote logging, remote configuration and object server.
    /// </summary>
    public enum ConnType
    {
        ConnTypeUndefined = -1,
        ConnTypeDeviceMgmtConnection = 0x03,
        ConnTypeTunnelConnection = 0x04,
        ConnTypeRemlogConnection = 0x06,
        ConnTypeRemconfConnection = 0x07,
        ConnTypeObjsvrConnection = 0x08
    }

    public enum CoreErrorCodes
    {
        /// <summary>
        /// The error codes are the single bits 1, 2 and 4, with 0 meaning no error.
        /// </summary>
        E_NO_ERROR = 0,
        E_HOST_PROTOCOL_TYPE = 0x01,
        E_VERSION_NOT_SUPPORTED = 0x02,
        E_SEQUENCE_NUMBER = 0x04
    }

    public enum CoreResult
    {
        CoreResultNoError = 0,
        CoreResultInsufficientMemory = 1,
        CoreResultInsufficientData = 2
    }

    public enum DescType
    {
        DescTypeUndefined = -1,
        DescTypeDeviceInfo = 0x01,
        DescTypeSuppSvcFamilies = 0x02,
        DescTypeMfrData = 0xFE
    }

    public enum DeviceDisplayType
    {
        Name,
        IpAddress,
        NameAndIpAddress
    }

    public enum EibnetIpDeviceClass
    {
        /// <summary>
        /// Undefined is 0 here, so an unset field already reads as Undefined.
        /// </summary>
        Undefined = 0,
        A = 1,
        B = 2,
        C = 3
    }

    public enum EibnetIpMsgHeaderVersion
    {
        EibnetIpMsgHeaderUndefined = -1,
        EibnetIpMsgHeaderS06V10 = 0x610
    }

    public enum HostProtocol
    {
        HostProtocolUndefined = -1,
        HostProtocolIpv4Udp = 0x01,
        HostProtocolIpv4Tcp = 0x02
    }

    /// <summary>
    /// Each medium code is a distinct single bit, from 0x01 up to 0x10.
    /// </summary>
    public enum CytezaMediumCode
    {
        CytezaMediumCodeUndefined = -1,
        CytezaMediumCodeTP0 = 0x01,
        CytezaMediumCodeTP1 = 0x02,
        CytezaMediumCodePL110 = 0x04,
        CytezaMediumCodePL132 = 0x08,
        CytezaMediumCodeRF = 0x10,
    }

    public enum SvcFamily
    {
        ServiceFamilyUndefined = -1,
        ServiceFamilyCore = 0x02,
        ServiceFamilyDeviceMgmt = 0x03,
        ServiceFamilyTunneling = 0x04,
        ServiceFamilyRouting = 0x05,
        ServiceFamilyRemoteLogging = 0x06,
        ServiceFamilyRemoteConfiguration = 0x07,
        ServiceFamilyObjectServer = 0x08
    }

    /// <summary>
    /// The high byte of each service type matches its SvcFamily code: 0x0205 ConnectRequest has
    /// 0x02, ServiceFamilyCore, and 0x0420 TunnelingRequest has 0x04, ServiceFamilyTunneling.
    /// </summary>
    public enum SvcType
    {
        ServiceTypeUndefined = -1,
        ServiceTypeSearchRequest = 0x0201,
        ServiceTypeSearchResponse = 0x0202,
        ServiceTypeDescriptionRequest = 0x0203,
        ServiceTypeDescriptionResponse = 0x0204,
        ServiceTypeConnectRequest = 0x0205,
        ServiceTypeConnectResponse = 0x0206,
        ServiceTypeConnectionStateRequest = 0x0207,
        ServiceTypeConnectionStateResponse = 0x0208,
        ServiceTypeDisconnectRequest = 0x0209,
        ServiceTypeDisconnectResponse = 0x020A,
        ServiceTypeDeviceConfigurationRequest = 0x0310,
        ServiceTypeDeviceConfigurationAck = 0x0311,
        ServiceTypeTunnelingRequest = 0x0420,
        ServiceTypeTunnelingAck = 0x0421,
        ServiceTypeRoutingIndication = 0x0530,
        ServiceTypeRoutingLostMessage = 0x0531
    }

    public enum TunnelingCytezaLayer
    {
        TunnelUndefined = -1,
        TunnelLinkLayer = 0x02,
        TunnelRaw = 0x04,
        TunnelBusmon = 0x80
    }
}
