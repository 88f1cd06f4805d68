using System;

using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Utils;
using Sydefen.Definitions;
using Dart.Snmp;
using Sydefen.Definitions.Snmp;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    /// <summary>
    /// Serializable so the configuration survives persistence; the live agent is excluded below
    /// because a running Dart agent cannot be serialized.
    /// </summary>
    [Serializable]
    public class DynamicMibAgentModel
    {
        [NonSerialized]
        public global::Dart.Snmp.Agent AgentEntity = null;
        public VariableList Variables = new VariableList();
        /// <summary>
        /// Configured data points that answer manager reads; each node supplies an object id, a
        /// type and the last value seen.
        /// </summary>
        private SnmpMibNodeList NodeList = null;
        public IPEndPoint LocalEndPoint = new IPEndPoint("", 161);
        public AuthoritativeEngine AuthoritativeEngine = null;
        public List<SnmpEntity> Managers = new List<SnmpEntity>();
        /// <summary>
        /// When true, a node's configured object id is treated as lacking the scalar ".0" suffix,
        /// so ".0" is appended before comparing with the requested id.
        /// </summary>
        private bool ManagerAddsZeroToOid = false;
        /// <summary>
        /// Decimal values are sent as text, and this chooses whether "," or "." separates the
        /// fraction.
        /// </summary>
        private bool UseComaAsDecimalSeparator = false;
        public delegate void DebugMessageDelegate(DebugMessageEventArgs Args);
        public class DebugMessageEventArgs : EventArgs
        {
            public string message;

        }
        public event DebugMessageDelegate OnDebugMessage;

        private global::Dart.Snmp.SnmpVersion Version;
        public delegate void ReadRequestDelegate(ReadRequestEventArgs Args);
        public class ReadRequestEventArgs : EventArgs
        {
            public string OID;
            public string Fqn;
            public SimpleTaggedType Value;
        }
        public event ReadRequestDelegate OnReadRequest;
        /// <summary>
        /// startTick is an Environment.TickCount snapshot (milliseconds) that sysUpTime is measured
        /// from.
        /// </summary>
        public DynamicMibAgentModel(global::Dart.Snmp.SnmpVersion version, SnmpMibNodeList nodeList, int startTick, bool managerAddsZeroToOid, bool useComaAsDecimalSeparator)
        {
            this.UseComaAsDecimalSeparator = useComaAsDecimalSeparator;
            this.ManagerAddsZeroToOid = managerAddsZeroToOid;
            this.StartTick = startTick;
            this.NodeList = nodeList;
            this.Version = version;
            // The engine id is built from fixed text, so every instance advertises the same
            // authoritative engine to SNMPv3 managers.
            AuthoritativeEngine = new AuthoritativeEngine(System.Text.Encoding.Default.GetBytes("Agent"));
        }

        /// <summary>
        /// Wires the shared variable list and engine into the agent; call this before the agent
        /// starts answering, or requests see an empty variable list.
        /// </summary>
        public void Initialize(global::Dart.Snmp.Agent agent)
        {
            AgentEntity = agent;
            agent.Variables = Variables;


            agent.Security.AuthoritativeEngine = AuthoritativeEngine;
        }

        public void RequestReceived(global::Dart.Snmp.Agent agent, RequestMessage request, object state)
        {
            try
            {
                if (request != null)
                {
                    ResponseMessage response = agent.CreateResponse(request);
                    response.Version = Version;

                    foreach (Variable var in response.Variables)
                    {

                        string Fqn = "";

                        // sysUpTime is answered from the tick counter instead of a node, and the
                        // loop then moves on to any variables after it in the same request.
                        if (var.Id == "1.3.6.1.2.1.1.3.0")
                        {
                            // TickCount is in milliseconds and sysUpTime in hundredths of a
                            // second, hence /10; e.g. 12,340 ms after start gives 1234.
                            var.Value = new global::Dart.Snmp.SimpleType.Integer(((Environment.TickCount - this.StartTick) / 10));
                            continue;
                        }

                        // The first pass matches the id as requested. The second pass tries the
                        // other ".0" form, so a manager that sends or omits the suffix still hits
                        // the node.
                        bool hasFound = false;
                        string varId = var.Id;
                        foreach (SnmpMibNode node in NodeList.Values)
                        {
                            string oid = node.ObjectId;
                            if (ManagerAddsZeroToOid)
                            {
                                oid += ".0";
                            }
                            if (oid.Equals(varId))
                            {
                                Fqn = node.Fqn;
                                hasFound = true;

                                var.Value = GetResponseVariableValue(node);
                                break;
                            }
                        }
                        if (!hasFound)
                        {
                            if (ManagerAddsZeroToOid)
                            {
                                varId = var.Id + ".0";
                            }
                            foreach (SnmpMibNode node in NodeList.Values)
                            {
                                string oid = node.ObjectId;
                                if (!ManagerAddsZeroToOid)
                                {
                                    oid += ".0";
                                }

                                if (oid.Equals(varId))
                                {
                                    Fqn = node.Fqn;
                                    hasFound = true;

                                    var.Value = GetResponseVariableValue(node);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            response.ErrorStatus = ErrorStatus.NoError;
                        }

                        // Raised for every variable, including unmatched ones, whose Value then
                        // keeps whatever CreateResponse put there.
                        OnReadRequest?.Invoke(new ReadRequestEventArgs() { OID = varId, Value = var.Value, Fqn = Fqn });
                    }


                    agent.Send(response, request.Origin);

                    // is the request a SetMessage
                    if (request is SetMessage)
                    {
                        // did the set succeed
                        if (response.ErrorStatus != ErrorStatus.NoError)
                            return;

                        // The response is sent first; only a Set that ended without error is then
                        // handed to Marshal.
                        agent.Marshal(new RequestMessage[] { request }, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                OnDebugMessage?.Invoke(new DebugMessageEventArgs() { message = "DynamicMibAgentModel RequestReceived() Exception: " + ExceptionHelper.GetaAllMessages(ex) });
            }
        }

        /// <summary>
        /// Maps a node's last value to an SNMP type. Boolean uses 1 for true and 2 for false, and
        /// -1 when no value exists yet. A null value yields -1, 0 or an empty string depending on
        /// the type. An unknown type returns null.
        /// </summary>
        private SimpleTaggedType GetResponseVariableValue(SnmpMibNode node)
        {
            SimpleTaggedType ret = null;
            switch (node.Type)
            {
                case SnmpValueTypes.Boolean:
                    if (node.LastValue == null)
                        ret = new global::Dart.Snmp.SimpleType.Integer(-1);
                    else
                    {
                        // Convert.ToBoolean throws on text it cannot parse, and the catch in
                        // RequestReceived then logs the error instead of sending a reply.
                        if (Convert.ToBoolean(node.LastValue))
                        {
                            ret = new global::Dart.Snmp.SimpleType.Integer(1);
                        }
                        else
                        {
                            ret = new global::Dart.Snmp.SimpleType.Integer(2);
                        }
                    }
                    break;
                case SnmpValueTypes.Decimal:
                    if (node.LastValue == null)
                    {
                        ret = new global::Dart.Snmp.SimpleType.OctetString("");
                    }
                    else
                    {
                        // ToString uses the current culture, so the separator is normalised
                        // afterwards in either direction, e.g. "21,5" becomes "21.5" when commas
                        // are off.
                        string ReturnValueDecimalString = node.LastValue.ToString();
                        if (UseComaAsDecimalSeparator)
                        {
                            ReturnValueDecimalString = ReturnValueDecimalString.Replace(".", ",");
                        }
                        else
                        {
                            ReturnValueDecimalString = ReturnValueDecimalString.Replace(",", ".");
                        }

                        ret = new global::Dart.Snmp.SimpleType.OctetString(ReturnValueDecimalString);

                    }
                    break;
                case SnmpValueTypes.Integer:
                    if (node.LastValue == null)
                        ret = new global::Dart.Snmp.SimpleType.Integer(-1);
                    else
                        ret = new global::Dart.Snmp.SimpleType.Integer((int)node.LastValue);
                    break;
                case SnmpValueTypes.String:
                    if (node.LastValue == null)
                        ret = new global::Dart.Snmp.SimpleType.OctetString("");
                    else
                        ret = new global::Dart.Snmp.SimpleType.OctetString((string)node.LastValue);
                    break;
                case SnmpValueTypes.UInteger:
                    if (node.LastValue == null)
                        ret = new global::Dart.Snmp.SimpleType.UInteger(0);
                    else
                        ret = new global::Dart.Snmp.SimpleType.UInteger(Convert.ToInt64(Convert.ToUInt32(node.LastValue)));
                    break;
                case SnmpValueTypes.UInt64:
                    if (node.LastValue == null)
                        ret = new global::Dart.Snmp.SimpleType.Counter64(0);
                    else
                        ret = new global::Dart.Snmp.SimpleType.Counter64(Convert.ToUInt64(node.LastValue));

                    break;
                default:
                    break;
            }


            return ret;
        }

        public void Send(InformMessage inform, string hostNameOrAddress)
        {

            // The inform is sent on an agent worker thread; the message and the host travel packed
            // in an object array, in the order InformWorker unpacks them.
            AgentEntity.Start(this.InformWorker, new object[] { inform, hostNameOrAddress });

        }

        public void InformWorker(SnmpSocket socket, object arr)
        {
            InformMessage inform = (arr as object[])[0] as InformMessage;
            string hostNameOrAddress = (arr as object[])[1] as string;

            // 162 is the standard SNMP notification port, and GetResponse waits for the manager's
            // acknowledgement.
            socket.GetResponse(inform, hostNameOrAddress, 162);
        }


        private int StartTick;
        /// <summary>
        /// Lazily creates the variable with the default as an octet string the first time; later
        /// calls return the stored value and ignore the default.
        /// </summary>
        public string GetVariableValue(NodeName nodeName, string defaultValue)
        {
            string iid = this.AgentEntity.Mib.GetByNodeName(nodeName).Iid;
            if (!this.Variables.ContainsKey(iid))
            {
                this.Variables.Add(iid, new Variable(this.AgentEntity.Mib.GetByNodeName(nodeName)));
                this.Variables[iid].Value = new global::Dart.Snmp.SimpleType.OctetString(defaultValue);
            }

            return this.Variables[iid].Value.ToString();
        }
        /// <summary>
        /// This method does not create the variable, so it throws unless GetVariableValue or other
        /// code has already added the entry.
        /// </summary>
        public void SetVariableValue(NodeName nodeName, string value)
        {
            MibNode node = this.AgentEntity.Mib.GetByNodeName(nodeName);
            this.Variables[node.Iid].Value = new global::Dart.Snmp.SimpleType.OctetString(value);
        }

        public void SendInformMessage(SnmpEntity manager)
        {
            this.AgentEntity.Start(SendInformMessageWorker, manager);
        }


        public void SendInformMessageWorker(SnmpSocket socket, object state)
        {

            SnmpEntity Manager = state as SnmpEntity;

            InformMessage inform = new InformMessage();
            // Only V3 overrides the message's default version; every other manager version leaves
            // that default in place.
            if (Manager.Version == global::Dart.Snmp.SnmpVersion.V3)
            {
                inform.Version = Manager.Version;
            }
            inform.Community = Manager.Community;
            inform.Security.User = Manager.User;
            inform.Variables.Add(AgentEntity.Mib.CreateVariable(NodeName.sysUpTime, ((Environment.TickCount - this.StartTick) / 10).ToString()));

            socket.GetResponse(inform, Manager.EndPoint);


        }
    }
}
