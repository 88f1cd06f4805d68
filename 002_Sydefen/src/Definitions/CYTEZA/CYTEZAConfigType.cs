using System.Xml.Serialization;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The interface a CYTEZA component talks to the bus through. The interface configuration
    /// stores it by name ("SELDRV" attribute), so names must not change. The groups below are the
    /// names the configuration, the bus wrappers, the driver creator and the editors each check
    /// for. The CYTEZA component sets the configuration's type to one of its component
    /// configurations and hands it on to the driver creator and through the backend to the bus
    /// wrapper, so the wrapper and driver names are the same values as the component
    /// configuration they serve (Cyvelix tunnelling: the EIBnet driver, tunnelling; its fallback:
    /// the second tunnelling endpoint; Falcon: the Falcon drivers and connections); the others are
    /// values of their own.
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
        Routing = CyvelixRoutingConfig,
        Tunneling = CyvelixTunnelingConfig,
        Tunneling_Network = CyvelixFallbackTunnelingConfig,
        USB = CyvelixUSBConfig,
        Configuration_EIB_IGS = 50,
        KNXNET_IP_ROUTING = FalconRoutingConfig,
        KNXNET_IP_TUNNELING = FalconTunnelingConfig,
        KNXNET_IP_TUNNELING_2 = FalconFallbackTunnelingConfig,
        #endregion

        #region driver creator
        Type_pei16 = CyvelixFallbackTunnelingConfig,
        Type_EIBnet = CyvelixTunnelingConfig,
        Type_EIBnetserver = CyvelixRoutingConfig,
        Type_USB = CyvelixUSBConfig,
        Type_IGS = Configuration_EIB_IGS,
        Type_EIBFalconUSB = FalconUSBConfig,
        Type_EIBFalconEIBNetIpTunnling = FalconTunnelingConfig,
        Type_EIBFalconEIBNetIpSecureTunnling = FalconFallbackTunnelingConfig,
        Type_EIBFalconEIBNetIpSecureRouting = FalconRoutingConfig,
        #endregion

        #region component configuration
        CyvelixTunnelingConfig = 100,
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
