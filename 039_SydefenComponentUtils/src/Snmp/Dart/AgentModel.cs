using System;
using Dart.Snmp;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    /// <summary>
    /// The agent of the trap sender: its variables (the system group and the project's values),
    /// the endpoint it listens on, and the answer to a request from its variables in the version
    /// it was made for.
    /// </summary>
    [Serializable]
    public class AgentModel
    {
        [NonSerialized]
        public global::Dart.Snmp.Agent AgentEntity = null;
        public VariableList Variables = new VariableList();
        public IPEndPoint LocalEndPoint = new IPEndPoint("", 161);
        private readonly global::Dart.Snmp.SnmpVersion Version;

        public AgentModel(global::Dart.Snmp.SnmpVersion version)
        {
            Version = version;
        }

        public void Initialize(global::Dart.Snmp.Agent agent)
        {
            AgentEntity = agent;
            agent.Variables = Variables;
        }

        /// <summary>
        /// Answers a request from the variables; sysUpTime is the agent's.
        /// </summary>
        public void RequestReceived(global::Dart.Snmp.Agent agent, RequestMessage request, object state)
        {
            if (request == null)
                return;
            string upTimeIid = agent.Mib.GetByNodeName(NodeName.sysUpTime).Iid;
            Variables[upTimeIid] = new Variable(agent.Mib.GetByNodeName(NodeName.sysUpTime)) { Value = new SimpleType.TimeTicks(agent.SysUpTime) };
            ResponseMessage response = agent.CreateResponse(request);
            response.Version = request.Version;
            agent.Send(response, request.Origin);
        }

        /// <summary>
        /// The variable's value; the default (as text) is stored first when it has none.
        /// </summary>
        public string GetVariableValue(NodeName nodeName, string defaultValue)
        {
            MibNode node = AgentEntity.Mib.GetByNodeName(nodeName);
            if (!Variables.ContainsKey(node.Iid))
            {
                Variables.Add(node.Iid, new Variable(node) { Value = new SimpleType.OctetString(defaultValue ?? string.Empty) });
            }
            return Variables[node.Iid].Value.ToString();
        }
    }
}
