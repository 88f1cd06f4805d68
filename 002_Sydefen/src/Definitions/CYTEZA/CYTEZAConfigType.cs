using System.Xml.Serialization;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The interface a CYTEZA component talks to the bus through. The interface configuration
    /// stores it by name ("SELDRV" attribute), so names must not change. The groups below are the
    /// names the configuration, the bus wrappers, the driver creator and the editors each check
    /// for; every name is a value of its own.
    /// </summary>
    [XmlRoot("CYTCT")]
    public enum CYTEZAConfigType
    {
        #region interface configuration
        /// <summary>
        /// KNXnet/IP routing (multicast) on the default interface.
        /// </summary>
        eIPCytezaInterface,
        /// <summary>
        /// KNXnet/IP routing bound to the local IP address of the configuration.
        /// </summary>
        eIPCytezaInterface_Binded,
        /// <summary>
        /// Older name of the first tunnelling connection.
        /// </summary>
        eEIBCytezaInterface,
        eUSBCytezaInterface,
        /// <summary>
        /// USB interface known by manufacturer, product and version.
        /// </summary>
        eEtsUsbCytezaInterface,
        eFalconIPTunneling,
        eFalconIPTunneling_2,
        #endregion

        #region bus wrappers
        Routing,
        Tunneling,
        Tunneling_Network,
        USB,
        Configuration_EIB_IGS,
        KNXNET_IP_ROUTING,
        KNXNET_IP_TUNNELING,
        KNXNET_IP_TUNNELING_2,
        #endregion

        #region driver creator
        Type_pei16,
        Type_EIBnet,
        Type_EIBnetserver,
        Type_USB,
        Type_IGS,
        Type_EIBFalconUSB,
        Type_EIBFalconEIBNetIpTunnling,
        Type_EIBFalconEIBNetIpSecureTunnling,
        Type_EIBFalconEIBNetIpSecureRouting,
        #endregion

        #region component configuration
        CyvelixTunnelingConfig,
        CyvelixFallbackTunnelingConfig,
        CyvelixRoutingConfig,
        CyvelixUSBConfig,
        FalconTunnelingConfig,
        FalconFallbackTunnelingConfig,
        FalconRoutingConfig,
        FalconUSBConfig,
        #endregion

        #region editors
        CYTEZAUseTunneling,
        CYTEZAUseFalconTunneling,
        CYTEZAUseRouting,
        CYTEZAUseFalconRouting,
        CYTEZAUseIGS,
        CYTEZAUseUsb,
        CYTEZAUsbUseFalcon,
        TUNNELING,
        ROUTING
        #endregion
    }
}
