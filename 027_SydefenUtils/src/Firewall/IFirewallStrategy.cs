/*
 * Declares the firewall strategy contract: Initialize, add a TCP or UDP port rule, then dispose.
 */
using System;

namespace Sydefen.Utils.Firewall
{
    public interface IFirewallStrategy : IDisposable
    {
        void Initialize();

        bool AddPortRule(string sRuleName, bool bIsTCPOtherwiseUdp, int nPort);
    }
}
