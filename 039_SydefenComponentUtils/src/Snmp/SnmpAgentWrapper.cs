namespace Sydefen.ComponentUtils.Snmp;

using System;

using Sydefen.ComponentUtils.Snmp.Dart;
using Sydefen.ComponentUtils.Snmp.SharpSnmp;
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;

/// <summary>
/// class that handles SNMP agent functions
/// </summary>
public class SnmpAgentWrapper
{
    private readonly Implementation Implementation;

    private ISnmpAgent? SnmpAgent;
    private readonly SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
    private readonly SnmpMibNodeList Nodes;

    /// <summary>
    /// Debug event handler
    /// </summary>
    public event DebugEventReceivedDelegate? OnDebug;

    /// <summary>
    /// Updatesp event handler
    /// </summary>
    public event UpdateSpEventReceivedDelegate? OnUpdateSp;

    /// <summary>
    /// Constructor
    /// </summary>
    public SnmpAgentWrapper(Implementation implementation, SnmpMibNodeList nodes, SnmpVersionAndSecurityInfo versionAndSecurityInfo)
    {
        Implementation = implementation;
        Nodes = nodes;
        VersionAndSecurityInfo = versionAndSecurityInfo;
    }

    /// <summary>
    /// Initialize the SNMP agent
    /// </summary>
    /// <param name="agentIp">Adress to which the agent sould attach</param>
    /// <param name="agentPort">Port to which the agent sould attach</param>
    /// <param name="readCommunity">Read community for SNMPv1 and SNMPv2c</param>
    /// <param name="writecommunity">Write community for SNMPv1 and SNMPv2c</param>
    /// <param name="projectInfo">Project information for MIB creation</param>
    /// <param name="settings">Generic settings</param>
    /// <param name="info">Status information in case of problems</param>
    /// <returns> The status of the Initialization. True if the init was succesful </returns>
    public bool Init(string agentIp, int agentPort, string readCommunity, string writecommunity, ProjectInfo projectInfo, Settings settings, out string info)
    {
        bool status = false;

        info = "";

        // Empty communities fall back to the SNMP defaults public and private.
        if (string.IsNullOrEmpty(readCommunity))
        {
            readCommunity = "public";
        }
        if (string.IsNullOrEmpty(writecommunity))
        {
            writecommunity = "private";
        }

        try
        {
            // An Implementation value not listed leaves SnmpAgent null, and the ! access below
            // throws into the catch, returning false.
            switch (Implementation)
            {
                case Implementation.Dart:
                    {
                        SnmpAgent = new DartSnmpAgentImplementation(Nodes, VersionAndSecurityInfo, settings);
                        break;
                    }
                case Implementation.SharpSnmpLib:
                    {
                        SnmpAgent = new SharpSnmpAgentImplementation(Nodes, VersionAndSecurityInfo, settings);
                        break;
                    }
            }

            SnmpAgent!.OnDebug += new DebugEventReceivedDelegate(Agent_OnDebug);
            SnmpAgent.OnUpdateSp += new UpdateSpEventReceivedDelegate(Agent_OnUpdateSp);
            // The handlers are attached before Init so events raised during startup already reach
            // this wrapper's subscribers.
            status = SnmpAgent.Init(agentIp, agentPort, readCommunity, writecommunity, projectInfo, out info);

            foreach (SnmpMibNode node in Nodes.Values)
            {
                node.ResetLastRequestTimestamp();
            }

            // "Init done." is appended even when the agent's Init returned false; the return value
            // is what tells success.
            info += "Init done.";
        }
        catch (Exception e)
        {
            info += "Init failed: " + e.Message;
        }

        return status;
    }

    /// <summary>
    /// Handle update sp event
    /// </summary>
    /// <param name="Args">Arguments</param>
    private void Agent_OnUpdateSp(UpdatespEventArgs Args)
    {
        OnUpdateSp?.Invoke(Args);
    }

    /// <summary>
    /// Handle debug event
    /// </summary>
    /// <param name="Args">Arguments</param>
    private void Agent_OnDebug(DebugEventArgs Args)
    {
        OnDebug?.Invoke(Args);
    }

    /// <summary>
    /// Close the SNMP agent
    /// </summary>
    public void Close()
    {
        if (SnmpAgent != null)
        {
            // Detaching removes the handlers because delegates created from the same instance
            // method compare equal, and clearing SnmpAgent makes a later Update throw until Init
            // runs again.
            SnmpAgent.Close();
            SnmpAgent.OnDebug -= new DebugEventReceivedDelegate(Agent_OnDebug);
            SnmpAgent.OnUpdateSp -= new UpdateSpEventReceivedDelegate(Agent_OnUpdateSp);
            SnmpAgent = null;
        }
    }

    /// <summary>
    /// Update a node value
    /// </summary>
    /// <param name="node">The node to update</param>
    /// <param name="value">The new value</param>
    public void Update(SnmpMibNode node, object value)
    {
        SnmpAgent!.Update(node, value);
    }
}
