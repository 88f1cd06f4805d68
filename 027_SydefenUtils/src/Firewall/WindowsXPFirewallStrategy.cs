/*
 * Opens a port through the Windows Firewall manager object's open-port list. AddPortRule maps its
 * flag to TCP or UDP and limits the scope to the local subnet. OpenPortInFirewall then fills an
 * HNetCfg.FWOpenPort object and adds it to the globally open ports of the current profile.
 * Initialize must run before AddPortRule, because the add goes through _FWManager.
 */
using Sydefen.Definitions;
using NetFwTypeLib;
using System;
using System.Runtime.InteropServices;

namespace Sydefen.Utils.Firewall
{
    /// <summary>
    /// Firewallregeln für Windows XP
    /// </summary>
    public class WindowsXPFirewallStrategy : IFirewallStrategy, IDisposable
    {
        #region firewall-COM constants
        /// <summary>
        /// Holds the manager COM object between Initialize and Dispose. Dispose releases it and
        /// sets it to null.
        /// </summary>
        private INetFwMgr _FWManager;

        private const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
        private const string PROGID_OPEN_PORT = "HNetCfg.FWOpenPort";
        #endregion

        #region Public Method

        public void Initialize()
        {
            _FWManager = GetFirewallManager();
        }

        public void Dispose()
        {
            Marshal.ReleaseComObject(_FWManager);
            _FWManager = null;
        }

        public bool AddPortRule(string sRuleName, bool bIsTCPOtherwiseUdp, int nPort)
        {
            NET_FW_IP_PROTOCOL_ proto = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            if (!bIsTCPOtherwiseUdp)
                proto = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;

            // Unlike the Vista strategy, this passes a local-subnet scope, and OpenPortInFirewall
            // applies that scope to the port.
            bool ret = OpenPortInFirewall(sRuleName, nPort, NET_FW_SCOPE_.NET_FW_SCOPE_LOCAL_SUBNET, proto, NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY);
            if (!ret)
            {
                SimpleTrace.Error("Couldnt create port rule: " + sRuleName);
            }
            return ret;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// get the instance
        /// </summary>
        private static INetFwMgr GetFirewallManager()
        {
            Type objectType = Type.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
            return (Activator.CreateInstance(objectType) as INetFwMgr);
        }

        private bool OpenPortInFirewall(string sRuleName, int portNo, NET_FW_SCOPE_ scope, NET_FW_IP_PROTOCOL_ protocol, NET_FW_IP_VERSION_ ipVersion)
        {
            bool retVal = false; 
            
            Type objectType = Type.GetTypeFromProgID(PROGID_OPEN_PORT);
            // These steps run before the try block, so a failure to create or fill the port object
            // reaches the caller instead of giving false.
            INetFwOpenPort openPort = (Activator.CreateInstance(objectType) as INetFwOpenPort);
            openPort.Name = sRuleName;
            openPort.Port = portNo;
            openPort.Scope = scope;
            openPort.Protocol = protocol;
            openPort.IpVersion = ipVersion;
            try
            {
                // Only the profile that is current at this moment receives the port. A null
                // _FWManager, when Initialize was not called, is caught here and logged as a
                // warning.
                _FWManager.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(openPort);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }

            return retVal;
        }

        #endregion
    }
}
