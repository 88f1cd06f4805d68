/*
 * Adds an inbound allow port rule through the Windows Firewall COM objects. AddPortRule maps its
 * flag to TCP or UDP and calls OpenPortInFirewall, which fills a new HNetCfg.FWRule and adds it to
 * the rule set of an HNetCfg.FwPolicy2 object. Initialize creates the firewall manager object and
 * Dispose releases it.
 */
using Sydefen.Definitions;
using NetFwTypeLib;
using System;
using System.Runtime.InteropServices;

namespace Sydefen.Utils.Firewall
{
    public class WindowsVistaFirewallStrategy : IFirewallStrategy, IDisposable
    {
        #region firewall-COM constants
        /// <summary>
        /// Set by Initialize and released by Dispose. Adding a rule goes through a separate policy
        /// object and does not use this field.
        /// </summary>
        private INetFwMgr _FWManager;

        private const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
        private const string PROGID_OPEN_PORT = "HNetCfg.FWOpenPort";

        private const string guidFWPolicy2 = "{E2B3C97F-6AE1-41AC-817A-F6F92166D7DD}";         /*For Vista onwards*/

        #endregion

        #region Public Method

        public void Initialize()
        {
            _FWManager = GetFirewallManager();
        }

        public void Dispose()
        {
            // Initialize must have run first, because ReleaseComObject throws on a null reference.
            Marshal.ReleaseComObject(_FWManager);
            _FWManager = null;
        }

        /// <summary>
        /// true selects TCP and false selects UDP. A failure is logged here as an error, in
        /// addition to the warning OpenPortInFirewall logs.
        /// </summary>
        public bool AddPortRule(string sRuleName, bool bIsTCPOtherwiseUdp, int nPort)
        {
            NET_FW_IP_PROTOCOL_ proto = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            if (!bIsTCPOtherwiseUdp)
                proto = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;

            bool ret = OpenPortInFirewall(sRuleName, nPort, NET_FW_SCOPE_.NET_FW_SCOPE_ALL, proto, NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY);
            if (!ret)
            {
                SimpleTrace.Error("Couldnt create port rule: " + sRuleName);
            }
            return ret;
        }

        #endregion

        #region Private Methods

        private static INetFwMgr GetFirewallManager()
        {
            Type objectType = Type.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
            return (Activator.CreateInstance(objectType) as INetFwMgr);
        }

        private bool OpenPortInFirewall(string sRuleName, int portNo, NET_FW_SCOPE_ scope, NET_FW_IP_PROTOCOL_ protocol, NET_FW_IP_VERSION_ ipVersion)
        {
            bool retVal = false;

            Type progIDType = Type.GetTypeFromCLSID(new Guid(guidFWPolicy2));
            try
            {
                INetFwRule Newrule;
                Newrule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

                Newrule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW; 
                Newrule.Name = sRuleName;
                Newrule.Description = sRuleName;
                Newrule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                Newrule.Enabled = true;
                Newrule.InterfaceTypes = "All";
                Newrule.Protocol = (int)protocol;
                // Setting every bit applies the rule to all firewall profiles.
                Newrule.Profiles = int.MaxValue;
                // The port is given as decimal text, for example 8080 becomes "8080".
                Newrule.LocalPorts = portNo.ToString();


                INetFwPolicy2 fwPolicy2;
                fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                fwPolicy2.Rules.Add(Newrule);

                // Set only after Add returns, so any COM failure above leaves the result false and
                // is logged as a warning.
                retVal = true;

                Marshal.ReleaseComObject(fwPolicy2);
                fwPolicy2 = null;
                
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
