using System;

using NetFwTypeLib;

namespace Sydefen.Utils.Firewall
{
    /// <summary>
    /// Diese Klasse kapselt das Erstellen der Firewallregeln
    /// es gibt eine Windows XP Version und eine Version ab Windows Vista
    /// </summary>

    public class FirewallAccess : IFirewallStrategy, IDisposable
    {
        #region Fields
        /// <summary>
        /// Stays null until Initialize runs. AddPortRule and Dispose throw before that.
        /// </summary>
        private IFirewallStrategy fws;
        #endregion

        #region Helper Methods

        /// <summary>
        /// Nimmt die Entscheidung ab welche Instanz genommen werden muss
        /// </summary>
        private IFirewallStrategy GetFirewallStrategy()
        {
            // The choice is made once, on the first Initialize. Later calls reuse the same
            // strategy.
            if (OSFunctions.IsOSNT2000XP2003())
            {
                return new WindowsXPFirewallStrategy();
            }
            else
            {
                return new WindowsVistaFirewallStrategy();
            }
        }

        #endregion


        #region Implementation of IFirewallStrategy

        /// <summary>
        /// Calling this again keeps the strategy but initializes it again.
        /// </summary>
        public void Initialize()
        {
            if (fws == null)
            {
                fws = GetFirewallStrategy();
            }
            fws.Initialize();
        }

        /// <summary>
        /// Adds an inbound port rule to the firewall
        /// </summary>
        public bool AddPortRule(string sRuleName,  bool bIsTCPOtherwiseUdp, int nPort)
        {
            return fws.AddPortRule(sRuleName, bIsTCPOtherwiseUdp, nPort);
        }

        public void Dispose()
        {
            fws.Dispose();
        }

        #endregion
    }
}
