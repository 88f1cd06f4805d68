/*
 * Sets up inbound allow rules for the service ports through the WindowsFirewallHelper library's
 * FirewallManager. CreateServerConnectionRules is the only public entry: for each port it deletes
 * every rule with the fixed name, then adds a new rule. Most port numbers come from
 * ServerConfigSettingsManager, so a changed setting replaces the old rule instead of adding a
 * second rule next to it.
 */
using Sydefen.Definitions;
using Sydefen.Utils.Settings;
using System;
using System.Linq;
using WindowsFirewallHelper;

namespace Sydefen.Utils.Firewall
{
    public class FirewallHelper
    {
        private static bool RuleExists(string ruleName)
        {
            // Names are compared exactly and case-sensitively across all rules in the firewall.
            return WindowsFirewallHelper.FirewallManager.Instance.Rules.Any(x => x.Name == ruleName);
        }

        private static IFirewallRule GetRuleByName(string ruleName)
        {
            return WindowsFirewallHelper.FirewallManager.Instance.Rules.FirstOrDefault(x => x.Name == ruleName);
        }

        /// <summary>
        /// The rule allows traffic only on the Domain and Private profiles, not Public. It counts
        /// as added only when a rule with that name can be found afterwards; errors are logged as
        /// debug errors and give false.
        /// </summary>
        private static bool AddDefaultPortRule(string ruleName, ushort portNumber, FirewallDirection direction, WindowsFirewallHelper.FirewallProtocol protocol)
        {
            bool result = false;
            try
            {
                IFirewallRule rule = WindowsFirewallHelper.FirewallManager.Instance.CreatePortRule(FirewallProfiles.Domain | FirewallProfiles.Private, ruleName, FirewallAction.Allow, portNumber, protocol);
                rule.Direction = direction;
                WindowsFirewallHelper.FirewallManager.Instance.Rules.Add(rule);

                if (RuleExists(ruleName))
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// Unlike AddDefaultPortRule, it sets no profiles or direction and does not check the
        /// result afterwards. It returns null after logging an error.
        /// </summary>
        private static IFirewallRule CreateRule(string ruleName, FirewallAction action, ushort port, WindowsFirewallHelper.FirewallProtocol protocol)
        {
            IFirewallRule result = null;
            try
            {
                result = WindowsFirewallHelper.FirewallManager.Instance.CreatePortRule(ruleName, action, port, protocol);
                WindowsFirewallHelper.FirewallManager.Instance.Rules.Add(result);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return result;
        }

        private static void RemoveFirewallRule(string ruleName)
        {
            try
            {
                // Removes every rule with the name, so duplicates left from earlier runs are
                // cleared. Any failure is only logged as a debug error.
                var rule = WindowsFirewallHelper.FirewallManager.Instance.Rules.Where(x => x.Name == ruleName);
                if (rule != null && rule.Count() > 0)
                {
                    foreach (var r in rule)
                    {
                        WindowsFirewallHelper.FirewallManager.Instance.Rules.Remove(r);
                    }
                }
            }
            catch
            {
                SimpleTrace.DebugError("Unable to remove rule " + ruleName);
            }
        }

        /// <summary>
        /// The results of the individual adds are not checked, so result is false only when an
        /// exception escapes a step. For example, a configured port above 65535 makes
        /// Convert.ToUInt16 throw, and the rules that follow it are then neither removed nor added.
        /// </summary>
        public static bool CreateServerConnectionRules()
        {
            bool result = true;
            try
            {
                RemoveFirewallRule("Sydefen3.Service.Port");
                bool b = AddDefaultPortRule("Sydefen3.Service.Port", Convert.ToUInt16(ServerConfigSettingsManager.Singleton.GetWCFCommunicationPort()), FirewallDirection.Inbound, WindowsFirewallHelper.FirewallProtocol.TCP);

                RemoveFirewallRule("Sydefen3.Service.DownloadPort");
                b = AddDefaultPortRule("Sydefen3.Service.DownloadPort", Convert.ToUInt16(ServerConfigSettingsManager.Singleton.GetWCFDownloadPort()), FirewallDirection.Inbound, WindowsFirewallHelper.FirewallProtocol.TCP);

                RemoveFirewallRule("Sydefen3.Service.DiscoveryPort");
                // This port is fixed in code, not read from the settings, and it uses UDP.
                b = AddDefaultPortRule("Sydefen3.Service.DiscoveryPort", Convert.ToUInt16(Convert.ToUInt16("3702")), FirewallDirection.Inbound, FirewallProtocol.UDP);

                RemoveFirewallRule("Sydefen3.Service.RestPort");
                b = AddDefaultPortRule("Sydefen3.Service.RestPort", Convert.ToUInt16(ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort()), FirewallDirection.Inbound, FirewallProtocol.TCP);

                RemoveFirewallRule("Sydefen3.Service.WebsocketPort");
                b = AddDefaultPortRule("Sydefen3.Service.WebsocketPort", Convert.ToUInt16(ServerConfigSettingsManager.Singleton.GetWebsocketPort()), FirewallDirection.Inbound, FirewallProtocol.TCP);
            }
            catch (Exception e)
            {
                result = false;
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }
    }
}
