using System;
using Dart.Snmp;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    /// <summary>
    /// The SNMP agent over the Dart library: it serves the component's MIB nodes through the
    /// dynamic MIB agent model (their last values, as the model converts them), answers the
    /// project's system group (description, name, contact as the project's) and reports each read
    /// as a debug message.
    /// </summary>
    public class DartSnmpAgentImplementation : ISnmpAgent
    {
        private readonly SnmpMibNodeList Nodes;
        private readonly SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
        private readonly Settings Settings;
        private global::Dart.Snmp.Agent _Agent;
        private DynamicMibAgentModel _Model;

        public event DebugEventReceivedDelegate OnDebug;
        public event UpdateSpEventReceivedDelegate OnUpdateSp;

        public DartSnmpAgentImplementation(SnmpMibNodeList nodes, SnmpVersionAndSecurityInfo versionAndSecurityInfo, Settings settings)
        {
            Nodes = nodes;
            VersionAndSecurityInfo = versionAndSecurityInfo;
            Settings = settings;
        }

        /// <summary>
        /// Starts listening at agentIp:agentPort. The communities are the model's; the agent answers
        /// in the configured version. True when the agent listens.
        /// </summary>
        public bool Init(string agentIp, int agentPort, string readCommunity, string writecommunity, ProjectInfo projectInfo, out string info)
        {
            info = "";
            try
            {
                _Agent = new global::Dart.Snmp.Agent();
                _Agent.Error += (sender, e) => SendDebugMessage("Agent error: " + ExceptionHelper.GetaAllMessages(e.GetException()));
                _Model = new DynamicMibAgentModel(Helper.GetVersion(VersionAndSecurityInfo.Version), Nodes, Environment.TickCount,
                    Settings != null && Settings.ManagerAdds0ToOid, Settings != null && Settings.UseComaAsDecimalSeparator);
                _Model.OnDebugMessage += args => SendDebugMessage(args.message);
                _Model.OnReadRequest += args => SendDebugMessage("Read request " + args.OID + " (" + args.Fqn + ") = " + args.Value, true);
                _Model.Initialize(_Agent);
                if (projectInfo != null)
                {
                    _Model.GetVariableValue(NodeName.sysDescr, projectInfo.Description);
                    _Model.GetVariableValue(NodeName.sysName, projectInfo.Project);
                    _Model.GetVariableValue(NodeName.sysContact, projectInfo.Solution);
                }
                _Model.LocalEndPoint = new global::Dart.Snmp.IPEndPoint(agentIp ?? string.Empty, agentPort);
                _Agent.Start(_Model.RequestReceived, _Model.LocalEndPoint);
                return true;
            }
            catch (Exception ex)
            {
                info += "Exception setting up the agent: " + ex.Message + "\r\n";
                SendDebugMessage("Init exception: " + ex.Message);
                return false;
            }
        }

        public void Close()
        {
            try
            {
                _Agent?.Close();
                _Agent = null;
                _Model = null;
            }
            catch { }
        }

        /// <summary>
        /// The node's new value; the model answers reads from the nodes' last values.
        /// </summary>
        public void Update(SnmpMibNode node, object value)
        {
            node.LastValue = value;
        }

        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly });
        }
    }
}
