/*
 * Chooses the backend object for a CYTEZA interface by its configuration type, and wires or
 * unwires a component's handlers on that backend's events. CreateDriver maps each configuration
 * type to one backend class and gives the Falcon variants the group address structure from the
 * configuration. A type not listed yields null, so callers need to check the result before
 * connecting events. ConnectToDriverEvents and DisconnectFromDriverEvents work on the same five
 * events with the same handler methods of the component.
 */
using Sydefen.CYTEZA.Configuration;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.CYTEZA;
using Sydefen.CYTEZA.Backend;
using Sydefen.CYTEZA;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    public class CYTEZADriverCreator
    {
        public static EIBComponentBackend CreateDriver(CYTEZAComponent kcomp, CYTEZAInterfaceConfigurationData kicd)
        {
            EIBComponentBackend ret = null;
            switch (kicd.ConfigType)
            {
                // pei16 shares the Eibnet backend with the two EIBnet types.
                case CYTEZAConfigType.Type_pei16:
                    {
                        ret = new EIBComponentBackendEibnet();
                        break;
                    }
                case CYTEZAConfigType.Type_EIBnet:
                case CYTEZAConfigType.Type_EIBnetserver:
                    {
                        ret = new EIBComponentBackendEibnet();
                        break;
                    }
                case CYTEZAConfigType.Type_USB:
                    {
                        ret = new EIBComponentBackendUSB();
                        break;
                    }
                case CYTEZAConfigType.Type_IGS:
                    {
                        ret = new EIBComponentBackendIGS();
                        break;
                    }
                case CYTEZAConfigType.Type_EIBFalconUSB:
                    {
                        ret = new EIBFalconBackEndUSB(kicd.GrpAddrStructure);
                        break;
                    }
                case CYTEZAConfigType.Type_EIBFalconEIBNetIpTunnling:
                    {
                        ret = new EIBFalconBackendEibNet(kicd.GrpAddrStructure);
                        break;
                    }
                // Secure tunnelling and secure routing both use the same Falcon EibNet backend as
                // plain tunnelling.
                case CYTEZAConfigType.Type_EIBFalconEIBNetIpSecureTunnling:
                case CYTEZAConfigType.Type_EIBFalconEIBNetIpSecureRouting:
                    {
                        ret = new EIBFalconBackendEibNet(kicd.GrpAddrStructure);
                        break;
                    }
            }
            // Null when ConfigType matches no case.
            return ret;
        }

        public static void ConnectToDriverEvents(CYTEZAComponent kcomp, EIBComponentBackend ecb)
        {
            // Each handler is removed before it is added, so calling this again on the same
            // backend leaves one subscription per event. Without the removal, duplicates would
            // deliver each event twice.
            ecb.BCUStateChangedEvent -= kcomp._SelectedDriver_BCUStateChangedEvent;
            ecb.BCUStateChangedEvent += kcomp._SelectedDriver_BCUStateChangedEvent;

            ecb.eisDataEvent -= kcomp._SelectedDriver_eisDataEvent;
            ecb.eisDataEvent += kcomp._SelectedDriver_eisDataEvent;

            ecb.OnDebugMessage -= kcomp._SelectedDriver_OnDebugMessage;
            ecb.OnDebugMessage += kcomp._SelectedDriver_OnDebugMessage;

            ecb.RequestValueExecutedEvent -= kcomp._SelectedDriver_RequestValueExecutedEvent;
            ecb.RequestValueExecutedEvent += kcomp._SelectedDriver_RequestValueExecutedEvent;

            ecb.OnEIBDeviceDisconnected -= kcomp._SelectedDriver_OnEIBDeviceDisconnected;
            ecb.OnEIBDeviceDisconnected += kcomp._SelectedDriver_OnEIBDeviceDisconnected;
        }

        public static void DisconnectFromDriverEvents(CYTEZAComponent kcomp, EIBComponentBackend ecb)
        {
            // Removes the same five handlers that ConnectToDriverEvents attaches.
            ecb.BCUStateChangedEvent -= kcomp._SelectedDriver_BCUStateChangedEvent;
            ecb.eisDataEvent -= kcomp._SelectedDriver_eisDataEvent;
            ecb.RequestValueExecutedEvent -= kcomp._SelectedDriver_RequestValueExecutedEvent;
            ecb.OnEIBDeviceDisconnected -= kcomp._SelectedDriver_OnEIBDeviceDisconnected;
            ecb.OnDebugMessage -= kcomp._SelectedDriver_OnDebugMessage;
        }
    }
}
