using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using Sydefen.ComponentUtils.Homematic.Apis;
using CookComputing.XmlRpc;
using Sydefen.Utils;
using System.Threading;
using Sydefen.ComponentUtils.Homematic.Apis.XmpRpcApi;

namespace Sydefen.ComponentUtils.Homematic.XmlRpcApi
{
    /// <summary>
    /// XML-RPC device description. The controller returns devices and channels in the same flat
    /// list, and Parent tells them apart.
    /// </summary>
    public class DeviceDescription
    {
        [XmlRpcMember(Member = "TYPE")]
        public string Type { get; set; }

        [XmlRpcMember(Member = "ADDRESS")]
        public string Address { get; set; }

        [XmlRpcMember(Member = "PARENT")]
        public string Parent { get; set; }

        /// <summary>
        /// Members marked Ignore may be absent from the reply. Missing ints then stay 0, so
        /// Direction 0 means "not given".
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        [XmlRpcMember(Member = "CHILDREN")]
        public string[] Children { get; set; }

        [XmlRpcMissingMapping(MappingAction.Ignore)]
        [XmlRpcMember(Member = "PARENT_TYPE")]
        public string ParentType { get; set; }

        [XmlRpcMissingMapping(MappingAction.Ignore)]
        [XmlRpcMember(Member = "FIRMWARE")]
        public string Firmware { get; set; }

        [XmlRpcMissingMapping(MappingAction.Ignore)]
        [XmlRpcMember(Member = "DIRECTION")]
        public int Direction { get; set; }

        [XmlRpcMissingMapping(MappingAction.Ignore)]
        [XmlRpcMember(Member = "INDEX")]
        public int Index { get; set; }

        /// <summary>
        /// An entry with no parent is a device. Anything with a parent counts as one of its
        /// channels.
        /// </summary>
        public bool IsDevice()
        {
            return (String.IsNullOrEmpty(Parent));
        }

        public bool IsChannel()
        {
            return !IsDevice();
        }

        public override string ToString()
        {
            return Address;
        }
    }


    public class ParameterDescription
    {
        [XmlRpcMember(Member = "ID")]
        public string Id { get; set; }

        [XmlRpcMember(Member = "TYPE")]
        public string Type { get; set; }

        [XmlRpcMember(Member = "OPERATIONS")]
        public byte Operations { get; set; }

        [XmlRpcMember(Member = "DEFAULT")]
        public object Default { get; set; }

        [XmlRpcMember(Member = "MIN")]
        public object Min { get; set; }

        [XmlRpcMember(Member = "MAX")]
        public object Max { get; set; }

        [XmlRpcMember(Member = "UNIT")]
        public string Unit { get; set; }

        public override string ToString()
        {
            return Type;
        }
    }

    public partial interface IXmlRxpService
    {
#if REPEATED_DEFINITIONS // declared with their XML-RPC method names in IXmlRxpService.cs, which is built with this file
        string[] ListMethods(string interfaceId);
        string[] Multicall(XmlRpcStruct[] input);
#endif
    }

    /// <summary>
    /// Remoting singleton that receives callbacks from the controller. OnEvent is static because
    /// remoting, not this code, creates the instance.
    /// </summary>
    public class XmlRxpService : System.MarshalByRefObject, IXmlRxpService
    {
        public static event HomematicEventReceivedDelegate OnEvent;
        public string[] ListMethods(string interfaceId)
        {
            return new string[] { "system.multicall", "event" };
        }

        /// <summary>
        /// Each multicall entry whose methodName is "event" and whose params hold exactly four
        /// values is raised as one event, in order. Malformed entries are skipped silently.
        /// Example: params ["id","ABC:1","STATE",true] yields one event for address ABC:1 and key
        /// STATE.
        /// </summary>
        public string[] Multicall(XmlRpcStruct[] input)
        {
            string[] result = new string[input.Length];
            int pos = 0;
            foreach (XmlRpcStruct innerStruct in input)
            {
                result[pos++] = "";

                try
                {
                    if (innerStruct.ContainsKey("methodName") && innerStruct["methodName"].Equals("event") && innerStruct.ContainsKey("params") && innerStruct["params"].GetType() == typeof(object[]))
                    {
                        object[] parameters = (object[])innerStruct["params"];
                        if (parameters.Length == 4)
                        {
                            OnEvent?.Invoke(new HomematicEventArgs()
                            {
                                EventType = EventTypes.Event,
                                Message = "Event(s) received from XML-RPC multicall endpoint",
                                InterfaceId = (string)parameters[0],
                                EventData = new EventData()
                                {
                                    Address = (string)parameters[1],
                                    ValueKey = (string)parameters[2],
                                    Value = parameters[3]
                                }
                            });
                        }
                    }
                }
                catch (Exception) { }
            }
            // Returns an empty array rather than the per-entry result array built above.
            return new string[0];
        }

        public void Event(string interfaceId, string address, string valueKey, object value)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Event(s) received from XML-RPC event endpoint",
                InterfaceId = interfaceId,
                EventData = new EventData()
                {
                    Address = address,
                    ValueKey = valueKey,
                    Value = value
                }
            });
        }

        /// <summary>
        /// Returns an empty list, so the controller is told this receiver knows no devices.
        /// </summary>
        public DeviceDescription[] listDevices(string interface_id)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Request received from XML-RPC listDevices endpoint",
                InterfaceId = interface_id
            });

            return new DeviceDescription[0];
        }

        public void newDevices(string interface_id, DeviceDescription[] dev_descriptions)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Request received from XML-RPC newDevices endpoint",
                InterfaceId = interface_id
            });
        }

        public void deleteDevices(string interface_id, string[] addresses)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Request received from XML-RPC deleteDevices endpoint",
                InterfaceId = interface_id
            });
        }

        public void updateDevice(string interface_id, string address, int hint)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Request received from XML-RPC updateDevice endpoint",
                InterfaceId = interface_id
            });
        }

        public void replaceDevice(string interface_id, string oldDeviceAddress, string newDeviceAddress)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Request received from XML-RPC replaceDevice endpoint",
                InterfaceId = interface_id
            });
        }

        public void readdedDevice(string interfaceId, string[] addresses)
        {
            OnEvent?.Invoke(new HomematicEventArgs()
            {
                EventType = EventTypes.Event,
                Message = "Request received from XML-RPC readdedDevice endpoint",
                InterfaceId = interfaceId
            });
        }
    }

    /// <summary>
    /// Talks to two controller interfaces, wired on port 2000 and RF on port 2001. Each gets its
    /// own proxy and interface id.
    /// </summary>
    class XmlRpcApi : IApi
    {
        private IHomeMaticProxy _xmlRpcProxyWired;
        private IHomeMaticProxy _xmlRpcProxyRf;

        const int _xmlRpcPortWired = 2000;
        const int _xmlRpcPortRf = 2001;

        private volatile bool _stopRequested;

        HttpChannel xmlRpcChannel;
        private string _eventUrl = "";

        private string _interfaceIdRf;
        private string _interfaceIdWired;
        public event HomematicEventReceivedDelegate OnEvent;

        /// <summary>
        /// The timeout is given in seconds. Example: 5 becomes a 5000 ms proxy timeout.
        /// </summary>
        public XmlRpcApi(string ip, int timeout)
        {	
            _xmlRpcProxyRf = XmlRpcProxyGen.Create<IHomeMaticProxy>();
            _xmlRpcProxyRf.Timeout = timeout * 1000;
            _xmlRpcProxyRf.Url = "http://" + ip + ":" + _xmlRpcPortRf.ToString();

            _xmlRpcProxyWired = XmlRpcProxyGen.Create<IHomeMaticProxy>();
            _xmlRpcProxyWired.Timeout = timeout * 1000;
            _xmlRpcProxyWired.Url = "http://" + ip + ":" + _xmlRpcPortWired.ToString();
        }

        public bool Init(string eventIp, int eventPort, out string error)
        {
            bool result = true;
            error = "";

            _stopRequested = false;

            try
            {
                // Without an event IP and a positive port, no listener is registered and Init
                // still returns true.
                if (eventIp != "" && eventPort > 0)
                {
                    System.Collections.IDictionary props = new System.Collections.Hashtable();
                    // The channel is registered process-wide under a fixed name. A second Init
                    // without a Close in between would try to register it again.
                    props["name"] = "MyHttpChannel";
                    props["port"] = eventPort;

                    xmlRpcChannel = new HttpChannel(props, null, new XmlRpcServerFormatterSinkProvider());
                    ChannelServices.RegisterChannel(xmlRpcChannel, false);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(XmlRxpService), "rpc", WellKnownObjectMode.Singleton);

                    XmlRxpService.OnEvent -= XmlRxpService_OnEvent;
                    XmlRxpService.OnEvent += XmlRxpService_OnEvent;

                    // Fresh GUIDs per Init let XmlRxpService_OnEvent drop callbacks meant for
                    // other registrations, because the static service event is shared.
                    _interfaceIdRf = Guid.NewGuid().ToString();
                    _interfaceIdWired = Guid.NewGuid().ToString();

                    // No scheme is added here, so eventIp must already carry one if the controller
                    // needs it.
                    _eventUrl = eventIp + ":" +  eventPort.ToString() + "/rpc";

                    try
                    {
                        _xmlRpcProxyRf.init(_eventUrl, _interfaceIdRf);
                    }
                    catch (Exception ex)
                    {
                        error = "RF-Proxy Init failed: " + ex.Message +"\r\n";
                        // "Service Not Available" still counts as success, so one missing
                        // interface does not fail Init. Its message is kept in error anyway.
                        if (ex.Message != "Service Not Available")
                        {
                            result = false;
                        }
                    }

                    try
                    {
                        _xmlRpcProxyWired.init(_eventUrl, _interfaceIdWired);
                    }
                    catch (Exception ex)
                    {
                        error = error + "Wired-Proxy Init failed: " + ex.Message;
                        if (ex.Message != "Service Not Available")
                        {
                            result = false;
                        }
                            
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                result = false;
            }


            return result;
        }

        private void XmlRxpService_OnEvent(HomematicEventArgs Args)
        {
            // Filters the shared static stream down to this instance's two interface ids.
            // Args.InterfaceId must not be null, or Equals throws.
            if (Args.InterfaceId.Equals(_interfaceIdRf) || Args.InterfaceId.Equals(_interfaceIdWired))
            {
                OnEvent?.Invoke(Args);
            }
        }

        /// <summary>
        /// Stops the listener and sends init with an empty interface id to both proxies. Failures
        /// are ignored so that Close never throws.
        /// </summary>
        public void Close()
        {
            XmlRxpService.OnEvent -= XmlRxpService_OnEvent;

            try
            {
                if (xmlRpcChannel != null)
                {
                    xmlRpcChannel.StopListening(null);
                    ChannelServices.UnregisterChannel(xmlRpcChannel);
                }

                try
                {
                    _xmlRpcProxyRf.init(_eventUrl, "");
                }
                catch { }

                try
                {
                    _xmlRpcProxyWired.init(_eventUrl, "");
                }
                catch { }
            }
            catch (Exception ) { }
        }

        /// <summary>
        /// This backend needs no token and always reports success with an empty token.
        /// </summary>
        public bool RegisterToken(out string newToken, out string error)
        {
            newToken = error = "";
            return true;
        }

        /// <summary>
        /// Queries wired first, then RF, adding both into one list. The result is true if either
        /// one succeeds. error holds the last failure, so an RF failure overwrites the wired
        /// message.
        /// </summary>
        public bool GetDevices(out DeviceInfos deviceList, bool readAll, bool readMasterValues, bool masterValuesBulkRequest, out string error)
        {
            deviceList = null;
            error = "";
            bool result = false;

            List<DeviceDescription> rawDevices;

            if (_xmlRpcProxyWired != null)
            {
                try
                {
                    rawDevices = _xmlRpcProxyWired.ListDevices().ToList();
                    ParseDevices(rawDevices, ref deviceList, "BidCos-Wired");
                    result = true;
                }
                catch (Exception ex)
                {
                    error = "Exception communicating with the wired proxy: " + ex.Message;
                }

                
            }

            if (_xmlRpcProxyRf != null)
            {
                try
                {
                    rawDevices = _xmlRpcProxyRf.ListDevices().ToList();
                    ParseDevices(rawDevices, ref deviceList, "BidCos-RF");
                    result = true;
                }
                catch (Exception ex)
                {
                    error = "Exception communicating with the rf proxy: " + ex.Message;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds devices and channels from one flat list. Channels are grouped by parent address
        /// and attached only after the whole list has been read, so their order in the list does
        /// not matter. Channels whose parent device is missing are dropped. Entries that throw are
        /// skipped.
        /// </summary>
        private void ParseDevices(List<DeviceDescription> deviceDescriptions, ref DeviceInfos deviceList, string bidcosInterface)
        {
            if (deviceList == null)
                deviceList = new DeviceInfos();

            Dictionary<string, Device> devices = new Dictionary<string, Device>();
            Dictionary<string, List<Channel>> parents = new Dictionary<string, List<Channel>> ();

            foreach (DeviceDescription desc in deviceDescriptions)
            {
                try
                {
                    if (desc.IsDevice())
                    {
                        Device newDevice = new Device();
                        newDevice.Address = desc.Address;
                        newDevice.Channel = new List<Channel>();
                        newDevice.Type = desc.Type;
                        newDevice.Interface = bidcosInterface;
                        newDevice.Name = desc.Address;

                        // If a device address appears twice, the first entry wins.
                        if (!devices.ContainsKey(newDevice.Address))
                        {
                            devices.Add(newDevice.Address, newDevice);
                        }
                    }
                    else
                    {
                        Channel newChannel = new Channel();

                        newChannel.Address = desc.Address;

                        if (desc.Direction == 1)
                            newChannel.Direction = "SENDER";
                        else if (desc.Direction == 2)
                            newChannel.Direction = "RECEIVER";

                        // A channel has no name of its own here, so its index doubles as its name.
                        // Example: Index 3 gives Name "3".
                        newChannel.Index = newChannel.Name = desc.Index.ToString();
                        newChannel.Type = desc.Type;

                        newChannel.Datapoint = new List<Datapoint>();

                        string error;
                        // Datapoint descriptions are always read through the RF proxy, even for
                        // wired channels. On failure the list comes back empty and the channel
                        // ends up with no datapoints.
                        List<ParameterDescription> vals = GetParameterSetDescription(newChannel.Address, "VALUES", out error);
                        if (vals != null)
                        {
                            foreach (ParameterDescription val in vals)
                            {
                                Datapoint newDatapoint = new Datapoint();

                                newDatapoint.Name = val.Id;
                                newDatapoint.Operations = val.Operations.ToString();
                                newDatapoint.Type = val.Id;
                                newDatapoint.Valuetype = val.Type;
                                newDatapoint.Valueunit = val.Unit;

                                newChannel.Datapoint.Add(newDatapoint);
                            }
                        }

                        if (!parents.ContainsKey(desc.Parent))
                        {
                            parents.Add(desc.Parent, new List<Channel>());
                        }

                        parents[desc.Parent].Add(newChannel);
                    }
                }
                catch { }   
            }

            foreach (string p in parents.Keys)
            {
                if (devices.ContainsKey(p))
                {
                    foreach (Channel c in parents[p])
                    {
                        devices[p].Channel.Add(c);
                    }
                }
            }

            if (deviceList.Device == null)
                deviceList.Device = new List<Device>();
            foreach (Device d in devices.Values)
            {
                deviceList.Device.Add(d);
            }


        }


        /// <summary>
        /// Reads through the RF proxy only. If that proxy is null, returns true with a null value.
        /// </summary>
        public bool GetValue(string channelAddress, string dataPointId, out object value, out string error)
        {
            value = null;
            bool result = true;
            error = "";

            if (_xmlRpcProxyRf != null)
            {
                try
                {
                    value = _xmlRpcProxyRf.GetValue(channelAddress, dataPointId);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    result = false;
                }
            }

            return result;
        }

        public bool SetValue(string channelAddress, string dataPointId, object value, out string error)
        {
            bool result = true;
            error = "";

            if (_xmlRpcProxyRf != null)
            {
                try
                {
                    _xmlRpcProxyRf.SetValue(channelAddress, dataPointId, value);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list, never null, and reports a failure only through error. Keys
        /// missing from an entry leave their fields null or 0.
        /// </summary>
        public List<ParameterDescription> GetParameterSetDescription(string address, string parameterSetType, out string error)
        {
            error = "";

            List<ParameterDescription> result = new List<ParameterDescription>();

            if (_xmlRpcProxyRf != null)
            {
                try
                {
                    XmlRpcStruct desc = _xmlRpcProxyRf.GetParamSetDescription(address, parameterSetType);
                    foreach (System.Collections.DictionaryEntry p in desc)
                    {
                        XmlRpcStruct val = (XmlRpcStruct)p.Value;
                        ParameterDescription val2 = new ParameterDescription();
                        if (val.ContainsKey("ID"))
                        {
                            val2.Id = Convert.ToString(val["ID"]);
                        }

                        if (val.ContainsKey("UNIT"))
                        {
                            val2.Unit = Convert.ToString(val["UNIT"]);
                        }

                        if (val.ContainsKey("TYPE"))
                        {
                            val2.Type = Convert.ToString(val["TYPE"]);
                        }

                        if (val.ContainsKey("OPERATIONS"))
                        {
                            // Convert.ToByte throws for values outside 0 to 255. That aborts the
                            // whole set, and the entries converted so far are still returned.
                            val2.Operations = Convert.ToByte(val["OPERATIONS"]);
                        }

                        result.Add(val2);
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }
            return result;
        }

        public bool GetDynamicDeviceValues(out DeviceInfos deviceInfos, bool masterValuesBulkRequest, out string error)
        {
            error = "Not implemented.";
            deviceInfos = null;
            return false;
        }

        public bool GetPrograms(out List<Program> programs, out string error)
        {
            error = "Not implemented.";
            programs = null;
            return false;
        }

        public bool GetRssi(out List<Rssi> rssiList, out string error)
        {
            error = "Not implemented.";
            rssiList = null;
            return false;
        }

        public bool ProgramAction(string id, bool active, bool visible, out string error)
        {
            error = "Not implemented.";
            return false;
        }

        public bool ProgramTrigger(string id, out string error)
        {
            error = "Not implemented.";
            return false;
        }

        public bool ClearSystemNotifications(out string error)
        {
            error = "Not implemented.";
            return false;
        }

        public bool GetSystemNotifications(out List<SystemNotification> notifications, out string error)
        {
            error = "Not implemented.";
            notifications = null;
            return false;
        }

        public bool GetSystemVariables(out List<SystemVariable> vars, out string error)
        {
            error = "Not implemented.";
            vars = null;
            return false;
        }
        public bool GetMasterValues(List<string> deviceIds, out Dictionary<string, List<MasterValue>> masterValues, bool bulkRequest, out string error)
        {
            error = "Not implemented.";
            masterValues = null;
            return false;
        }

        public bool SetMasterValue(string deviceId, string name, string valueToSend, out string error)
        {
            error = "Not implemented.";
            return false;
        }
    }
}
