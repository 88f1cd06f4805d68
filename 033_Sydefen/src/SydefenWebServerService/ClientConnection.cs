using Fleck12;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;
using Sydefen.WcfService.Implementation;
using System;
using System.Collections.Generic;

namespace SydefenWebServerService
{
    /// <summary>
    /// One WebSocket client of the WebServerHost (a browser or hybrid app). Each message is a JSON
    /// object {"PacketType": "SydefenDataPacket" | "SydefenCommandPacket" | "GetLVRequest",
    /// "Type": class name of the packet in Sydefen.DataPackets, "Packet": the packet's data members}
    /// (a GetLVRequest carries "PageID", the page id as one number). Packets of the client go to the
    /// model through the server's ServerCommunicationLayerImpl; the model's packets come back the
    /// same way.
    /// </summary>
    public class ClientConnection
    {
        #region Attributes
        private readonly IWebSocketConnection _Socket;
        private List<ClientConnection> _ClientList;
        #endregion Attributes

        #region Constructors
        public ClientConnection(IWebSocketConnection socket)
        {
            _Socket = socket;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The user id the client gives in its packets (0 until it gives one).
        /// </summary>
        public int ClientID { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Starts taking the client's messages; on close the client leaves ClientList.
        /// </summary>
        public void Initialize(List<ClientConnection> ClientList)
        {
            _ClientList = ClientList;
            _Socket.OnMessage = OnMessage;
            _Socket.OnClose = RemoveFromList;
            _Socket.OnError = e => { SimpleTrace.Error(e.ToString()); RemoveFromList(); };
        }

        public void SendDataToView(SydefenDataPacket value)
        {
            Send(PacketType.SydefenDataPacket, value);
        }

        public void SendCommandToView(SydefenCommandPacket cmd)
        {
            Send(PacketType.SydefenCommandPacket, cmd);
        }

        private void Send(PacketType type, object packet)
        {
            JObject message = new JObject();
            message["PacketType"] = type.ToString();
            message["Type"] = packet.GetType().Name;
            message["Packet"] = JObject.FromObject(packet);
            _Socket.Send(message.ToString(Formatting.None));
        }

        private void OnMessage(string text)
        {
            try
            {
                JObject message = JObject.Parse(text);
                PacketType type = (PacketType)Enum.Parse(typeof(PacketType), (string)message["PacketType"]);
                ServerCommunicationLayerImpl layer = LayerCommunicationFacade.Singleton.CommunicationStrategy as ServerCommunicationLayerImpl;
                if (layer == null)
                {
                    SimpleTrace.Info("ClientConnection: no server communication, message dropped");
                    return;
                }

                switch (type)
                {
                    case PacketType.SydefenDataPacket:
                        SydefenDataPacket value = (SydefenDataPacket)ReadPacket(message, typeof(SydefenDataPacket));
                        TakeClientID(value.ClientID);
                        layer.WsSendDataToModel(value);
                        break;
                    case PacketType.SydefenCommandPacket:
                        SydefenCommandPacket cmd = (SydefenCommandPacket)ReadPacket(message, typeof(SydefenCommandPacket));
                        TakeClientID(cmd.ClientID);
                        layer.WsSendCommandToModel(cmd);
                        break;
                    case PacketType.GetLVRequest:
                        List<SydefenDataPacket> values = layer.WsGetLatestValues(PPCID.Parse((string)message["PageID"]), true);
                        if (values != null)
                        {
                            foreach (SydefenDataPacket lv in values)
                            {
                                SendDataToView(lv);
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// The packet of the message, of the class its "Type" names in Sydefen.DataPackets (only
        /// classes derived from baseType).
        /// </summary>
        internal static object ReadPacket(JObject message, Type baseType)
        {
            string name = (string)message["Type"] ?? baseType.Name;
            Type type = baseType.Assembly.GetType("Sydefen.DataPackets." + name) ?? baseType;
            if (!baseType.IsAssignableFrom(type))
            {
                throw new ArgumentException("Not a " + baseType.Name + ": " + name);
            }
            JToken packet = message["Packet"];
            return packet != null ? packet.ToObject(type) : Activator.CreateInstance(type);
        }

        private void TakeClientID(int id)
        {
            if (id != 0)
            {
                ClientID = id;
            }
        }

        private void RemoveFromList()
        {
            if (_ClientList != null)
            {
                lock (_ClientList)
                {
                    _ClientList.Remove(this);
                }
            }
        }
        #endregion Methods
    }
}
