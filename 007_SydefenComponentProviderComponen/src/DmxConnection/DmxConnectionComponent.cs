using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.Dmx;
using Sydefen.Definitions;
using Sydefen.Definitions.Dmx;
using Sydefen.Definitions.Info;
using Sydefen.DMX;
using Sydefen.Utils.Conversion;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.DmxConnection
{
    /// <summary>
    /// The connection to one DMX universe: the values received on its output channels are sent as
    /// the universe's 512 channel levels, by the USB adapter (036 DmxUsbInterface) or as Art-Net
    /// (ArtDmx over UDP to IPAddr:UDPPort), on each change (after SendDelay ms) and, with
    /// CyclicSending, every CyclicSendIntervall ms. With EnableReceiver the Art-Net packets of its
    /// universe that arrive on LocalIPAddr:UDPPort set its input channels.
    /// </summary>
    public class DmxConnectionComponent : SydefenComponent
    {
        #region Fields

        /// <summary>
        /// Art-Net: packet id, ArtDmx op code (little endian), protocol version 14.
        /// </summary>
        private static readonly byte[] ArtNetId = { (byte)'A', (byte)'r', (byte)'t', (byte)'-', (byte)'N', (byte)'e', (byte)'t', 0 };
        private const ushort OpDmx = 0x5000;
        private const int ArtNetHeaderLength = 18;

        private readonly byte[] _Levels = new byte[512];
        private readonly byte[] _ReceivedLevels = new byte[512];
        private readonly bool[] _ReceivedKnown = new bool[512];
        private readonly object _SendLock = new object();
        private SharedProperty _SPOutDmxState;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPOutDebug;
        private UdpClient _Sender;
        private UdpClient _Receiver;
        private Timer _CyclicTimer;
        private Timer _DelayTimer;
        private byte _Sequence;
        private volatile bool _DriverOn;

        #endregion Fields

        #region Properties

        public DmxChannelList _Property_Channels
        {
            get { return (DmxChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public DmxConnectionDef.DmxDriverType _Property_DriverType
        {
            get { return (DmxConnectionDef.DmxDriverType)GetValue("DriverType"); }
            set { SetValue("DriverType", value); }
        }

        /// <summary>
        /// The USB adapter: its index (below 100) or its serial number.
        /// </summary>
        public uint _Property_ComPort
        {
            get { return (uint)GetValue("ComPort"); }
            set { SetValue("ComPort", value); }
        }

        public string _Property_IPAddr
        {
            get { return (string)GetValue("IPAddr"); }
            set { SetValue("IPAddr", value); }
        }

        public string _Property_LocalIPAddr
        {
            get { return (string)GetValue("LocalIPAddr"); }
            set { SetValue("LocalIPAddr", value); }
        }

        public int _Property_UDPPort
        {
            get { return (int)GetValue("UDPPort"); }
            set { SetValue("UDPPort", value); }
        }

        /// <summary>
        /// The Art-Net port address: net (bits 8-14), sub-net and universe (bits 0-7).
        /// </summary>
        public ushort _Property_Universe
        {
            get { return (ushort)GetValue("Universe"); }
            set { SetValue("Universe", value); }
        }

        public bool _Property_CyclicSending
        {
            get { return (bool)GetValue("CyclicSending"); }
            set { SetValue("CyclicSending", value); }
        }

        /// <summary>
        /// Milliseconds between cyclic sends.
        /// </summary>
        public int _Property_CyclicSendIntervall
        {
            get { return (int)GetValue("CyclicSendIntervall"); }
            set { SetValue("CyclicSendIntervall", value); }
        }

        /// <summary>
        /// Milliseconds a change waits before it is sent, so that changes close together go in one
        /// frame; 0 sends at once.
        /// </summary>
        public int _Property_SendDelay
        {
            get { return (int)GetValue("SendDelay"); }
            set { SetValue("SendDelay", value); }
        }

        public bool _Property_EnableReceiver
        {
            get { return (bool)GetValue("EnableReceiver"); }
            set { SetValue("EnableReceiver", value); }
        }

        public bool _Property_DriverActive
        {
            get { return (bool)GetValue("DriverActive"); }
            set { SetValue("DriverActive", value); }
        }

        #endregion Properties

        #region Init

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Channels", typeof(DmxChannelList), (ushort)PropertyFlags.None, new DmxChannelList());
            AddProperty("DriverType", typeof(DmxConnectionDef.DmxDriverType), (ushort)PropertyFlags.None, DmxConnectionDef.DmxDriverType.ArtNet);
            AddProperty("ComPort", typeof(uint), (ushort)PropertyFlags.None, 0u);
            AddProperty("IPAddr", typeof(string), (ushort)PropertyFlags.None, "255.255.255.255");
            AddProperty("LocalIPAddr", typeof(string), (ushort)PropertyFlags.None, "0.0.0.0");
            AddProperty("UDPPort", typeof(int), (ushort)PropertyFlags.None, 6454);
            AddProperty("Universe", typeof(ushort), (ushort)PropertyFlags.None, (ushort)0);
            AddProperty("CyclicSending", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("CyclicSendIntervall", typeof(int), (ushort)PropertyFlags.None, 1000);
            AddProperty("SendDelay", typeof(int), (ushort)PropertyFlags.None, 0);
            AddProperty("EnableReceiver", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("DriverActive", typeof(bool), (ushort)PropertyFlags.None, true);

            _SPOutDmxState = SharedProperties.AddSharedProperty(GetID, "OutDmxState", typeof(bool), null, true);
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "InOutDriverOnOff", typeof(bool), new Type[] { typeof(bool) }, SPHandler_DriverOnOff, null, true);
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (DmxChannel channel in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.AddSharedProperty(GetID, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
                if (sp != null)
                    channel.SetSPID(sp.SPID);
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            _DriverOn = _Property_DriverActive;
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _SPInOutDriverOnOff.SendValue(_DriverOn);
            if (_DriverOn)
                Start();
            else
                _SPOutDmxState.SendValue(false);
        }

        public override void TurnOff()
        {
            Stop();
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            Stop();
            base.SimulationOff();
        }

        public override void Dispose()
        {
            Stop();
            base.Dispose();
        }

        /// <summary>
        /// Channels go through the DMX channel trimmer; the other settings are taken as given and
        /// apply at the next start of the driver.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (ok)
                return true;

            try
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        DmxChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelReceived,
                            (DmxChannelList)value, _Property_Channels, ComponentCommunicationFacade.Singleton);
                        return true;
                    case "DriverActive":
                        _Property_DriverActive = (bool)value;
                        _DriverOn = _Property_DriverActive;
                        return true;
                    case "DriverType":
                    case "ComPort":
                    case "IPAddr":
                    case "LocalIPAddr":
                    case "UDPPort":
                    case "Universe":
                    case "CyclicSending":
                    case "CyclicSendIntervall":
                    case "SendDelay":
                    case "EnableReceiver":
                        if (value == null)
                            return false;
                        SetValue(sInternalPropertyName, value);
                        return true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }
            return false;
        }

        #endregion Init

        #region Shared property handler

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
                return;

            bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (on && !_DriverOn)
            {
                _DriverOn = true;
                Start();
            }
            else if (!on && _DriverOn)
            {
                _DriverOn = false;
                Stop();
            }
            _SPInOutDriverOnOff.SendValue(_DriverOn);
        }

        /// <summary>
        /// A level (0-255) for an output channel: kept at its channel number and sent.
        /// </summary>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            DmxChannel channel = _Property_Channels.Values.Find(c => c.GetName() == sharedProperty.Name);
            if (channel == null || channel.Direction != DmxConnectionDef.DmxDirection.Output || channel.Number < 1 || channel.Number > 512)
                return;

            try
            {
                int level = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                lock (_SendLock)
                {
                    _Levels[channel.Number - 1] = (byte)Math.Max(0, Math.Min(255, level));
                }
            }
            catch (Exception ex)
            {
                PrintDebug("Value for " + channel.Name + " not taken: " + ex.Message);
                return;
            }

            if (!_DriverOn)
                return;

            if (_Property_SendDelay > 0)
                _DelayTimer?.Change(_Property_SendDelay, Timeout.Infinite);
            else
                Send();
        }

        #endregion Shared property handler

        #region DMX

        private void Start()
        {
            Stop();
            try
            {
                if (_Property_DriverType == DmxConnectionDef.DmxDriverType.ArtNet)
                {
                    _Sender = new UdpClient();
                    _Sender.EnableBroadcast = true;
                    if (_Property_EnableReceiver)
                    {
                        _Receiver = new UdpClient(new IPEndPoint(IPAddress.Parse(_Property_LocalIPAddr), _Property_UDPPort));
                        _Receiver.BeginReceive(Received, _Receiver);
                    }
                }
                _DelayTimer = new Timer(state => Send(), null, Timeout.Infinite, Timeout.Infinite);
                if (_Property_CyclicSending && _Property_CyclicSendIntervall > 0)
                {
                    _CyclicTimer = new Timer(state => Send(), null, _Property_CyclicSendIntervall, _Property_CyclicSendIntervall);
                }
                PrintDebug("Started (" + _Property_DriverType + ").");
            }
            catch (Exception ex)
            {
                PrintDebug("Start failed: " + ex.Message);
                _SPOutDmxState.SendValue(false);
            }
        }

        private void Stop()
        {
            _CyclicTimer?.Dispose();
            _CyclicTimer = null;
            _DelayTimer?.Dispose();
            _DelayTimer = null;
            lock (_SendLock)
            {
                _Sender?.Close();
                _Sender = null;
            }
            _Receiver?.Close();
            _Receiver = null;
        }

        /// <summary>
        /// Sends the universe's 512 levels; OutDmxState tells whether it went out.
        /// </summary>
        private void Send()
        {
            bool sent = false;
            try
            {
                lock (_SendLock)
                {
                    if (_Property_DriverType == DmxConnectionDef.DmxDriverType.USB)
                    {
                        sent = DmxUsbInterface.WriteDMXData(_Property_ComPort, (byte[])_Levels.Clone());
                    }
                    else if (_Sender != null)
                    {
                        byte[] packet = ArtDmxPacket(_Property_Universe, ++_Sequence == 0 ? ++_Sequence : _Sequence, _Levels);
                        sent = _Sender.Send(packet, packet.Length, new IPEndPoint(IPAddress.Parse(_Property_IPAddr), _Property_UDPPort)) == packet.Length;
                    }
                }
            }
            catch (Exception ex)
            {
                PrintDebug("Send failed: " + ex.Message);
            }
            _SPOutDmxState?.SendValue(sent);
        }

        /// <summary>
        /// An ArtDmx packet: id, op code, protocol version, sequence (1-255), physical port, port
        /// address (sub-net and universe, then net), length (big endian) and the levels.
        /// </summary>
        private static byte[] ArtDmxPacket(ushort portAddress, byte sequence, byte[] levels)
        {
            byte[] packet = new byte[ArtNetHeaderLength + levels.Length];
            Array.Copy(ArtNetId, packet, ArtNetId.Length);
            packet[8] = (byte)(OpDmx & 0xFF);
            packet[9] = (byte)(OpDmx >> 8);
            packet[10] = 0;
            packet[11] = 14;
            packet[12] = sequence;
            packet[13] = 0;
            packet[14] = (byte)(portAddress & 0xFF);
            packet[15] = (byte)((portAddress >> 8) & 0x7F);
            packet[16] = (byte)(levels.Length >> 8);
            packet[17] = (byte)(levels.Length & 0xFF);
            Array.Copy(levels, 0, packet, ArtNetHeaderLength, levels.Length);
            return packet;
        }

        /// <summary>
        /// An Art-Net packet arrived: the levels of an ArtDmx for this universe go to the input
        /// channels whose level changed.
        /// </summary>
        private void Received(IAsyncResult result)
        {
            UdpClient receiver = (UdpClient)result.AsyncState;
            byte[] packet;
            try
            {
                IPEndPoint from = null;
                packet = receiver.EndReceive(result, ref from);
            }
            catch (Exception)
            {
                return;   // closed
            }

            try
            {
                if (packet.Length > ArtNetHeaderLength && packet[8] == (byte)(OpDmx & 0xFF) && packet[9] == (byte)(OpDmx >> 8)
                    && System.Text.Encoding.ASCII.GetString(packet, 0, 7) == "Art-Net"
                    && (packet[14] | (packet[15] << 8)) == _Property_Universe)
                {
                    int length = Math.Min(Math.Min(512, (packet[16] << 8) | packet[17]), packet.Length - ArtNetHeaderLength);
                    foreach (DmxChannel channel in _Property_Channels.Values)
                    {
                        int i = channel.Number - 1;
                        if (channel.Direction != DmxConnectionDef.DmxDirection.Input || i < 0 || i >= length)
                            continue;
                        byte level = packet[ArtNetHeaderLength + i];
                        if (!_ReceivedKnown[i] || _ReceivedLevels[i] != level)
                        {
                            _ReceivedKnown[i] = true;
                            _ReceivedLevels[i] = level;
                            SharedProperties.GetSharedPropertyByInternalName(channel.GetName())?.SendValue(level);
                        }
                    }
                }
                receiver.BeginReceive(Received, receiver);
            }
            catch (Exception ex)
            {
                PrintDebug("Receive failed: " + ex.Message);
            }
        }

        private void PrintDebug(string message)
        {
            _SPOutDebug?.SendValue(message);
        }

        #endregion DMX

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return DmxConnectionComponentInfoCreator.Create(this, lst);
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}
