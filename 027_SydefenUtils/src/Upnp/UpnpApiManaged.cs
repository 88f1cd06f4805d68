/*
 * Finds one UPnP device by its UDN through ManagedUPnP discovery over IPv4 and IPv6 and announces
 * it with the host of its description URL. It registers every service of the device and its child
 * devices under "UDN#serviceType" keys. ReadAllStateVariables and InvokeAction work through that
 * service table, so Init must run and find the device first; until then both return false. Close
 * detaches event handlers and empties the table.
 */
using System;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Upnp;
using ManagedUPnP;

namespace Sydefen.Utils.Upnp
{
    class UpnpApiManaged : IUpnpApi
    {
        Device _device;
        string _deviceUuid;
        string _deviceUdn;

        /// <summary>
        /// Keys are device.UniqueDeviceName + "#" + ServiceTypeIdentifier, for example
        /// "uuid:dev1#urn:schemas-upnp-org:service:SwitchPower:1"; the first Service seen for a key
        /// is kept.
        /// </summary>
        Dictionary<string, ManagedUPnP.Service> _services = new Dictionary<string, ManagedUPnP.Service>();
        /// <summary>
        /// Always true here, so every registered service also gets the StateVariableChanged
        /// handler.
        /// </summary>
        bool _subscripeServices = true;
        IList<Device> devices = new List<Device>();

        public event UPnPServiceEventDelegate OnServiceEvent;
        public event DeviceConnectionChangedEventDelegate OnDeviceConnectionchanged;
        public event DebugEventDelegate OnDebug;
        public event VariableChangedEventDelegate OnVariableChanged;

        public UpnpApiManaged(string deviceUuid)
        {
            _deviceUuid = deviceUuid;
            // Discovery searches by UDN, which is the uuid prefixed with "uuid:".
            _deviceUdn = string.Format("uuid:{0}",_deviceUuid);
        }

        public void Init()
        {
            _device = null;
            // When no device is found, _device stays null, no event is raised and no services are
            // added.
            _device = Discovery.FindDeviceByUDN(_deviceUdn, AddressFamilyFlags.IPv4 | AddressFamilyFlags.IPv6);
            if (_device != null)
            {
                Uri documentUri = null;
                string ip = "";
                // ip stays empty when DocumentURL cannot be parsed as a URI.
                if (Uri.TryCreate(_device.DocumentURL, UriKind.RelativeOrAbsolute, out documentUri))
                {
                    ip = documentUri.Host;
                }

                if(OnDeviceConnectionchanged != null)
                    OnDeviceConnectionchanged.Invoke(new DeviceConnectionChangedEventArgs { ip = ip, connected = true });

                AddAllServicesToList(_device, _subscripeServices);
            }
        }

        public void Close()
        {
            foreach (Service service in _services.Values)
            {
                try
                {
                    service.ServiceInstanceDied -= Service_ServiceInstanceDied;
                    service.StateVariableChanged -= Service_StateVariableChanged;
                }
                catch
                {
                }
            }
            _services.Clear();
            _device = null;
        }

        /// <summary>
        /// Fills values into the dictionary the caller built: outer keys are shortened service
        /// keys, inner keys the variable names to read. Example:
        /// "uuid:dev1#urn:schemas-upnp-org:service:SwitchPower:1" becomes "dev1#SwitchPower".
        /// Services without an outer entry are skipped and no keys are ever added. Returns false
        /// when there is no device or no service.
        /// </summary>
        public bool ReadAllStateVariables(ref Dictionary<string, Dictionary<string, object>> variables, out string error)
        {
            bool ok = false;
            error = "";

            if (_device != null && _services != null && _services.Count > 0)
            {
                ok = true;
                foreach (string key in _services.Keys)
                {
                    string deviceId = key.Replace("uuid:", "").Replace("urn:schemas-upnp-org:service:", "").Replace(":1", "");
                    Service service = _services[key];
                    if (variables.ContainsKey(deviceId))
                    {
                        try
                        {
                            // The variable names are copied into a list first, so the loop does
                            // not enumerate the dictionary's live key collection while writing
                            // values into it.
                            foreach(string varKey in new List<string>(variables[deviceId].Keys))
                            {
                                object varData = service.QueryStateVariable(varKey);
                                variables[deviceId][varKey] = varData;
                            }
                        }
                        catch (Exception)
                        {
                            // A failing query ends reading for this service only; the remaining
                            // services are still read, but the overall result becomes false.
                            error += "Exception getting state variables for service " + deviceId + "\r\n";
                            ok = false;
                        }
                    }
                }
            }

            return ok;
        }

        /// <summary>
        /// Recurses into child devices so their services are registered too. ServiceInstanceDied is
        /// attached to every service, StateVariableChanged only when subscribe is true. A failure
        /// on one service is reported through OnDebug and the loop moves on.
        /// </summary>
        private void AddAllServicesToList(Device device, bool subscribe)
        {
            foreach (Service s in device.Services)
            {
                try
                {
                    s.ServiceInstanceDied += Service_ServiceInstanceDied;
                    string serviceId = device.UniqueDeviceName + "#" + s.ServiceTypeIdentifier;

                    if(!_services.ContainsKey(serviceId))
                    {
                        _services.Add(serviceId, s);
                    }

                    if (subscribe)
                    {
                        s.StateVariableChanged += Service_StateVariableChanged;
                    }
                }
                catch (Exception)
                {
                    if(OnDebug != null)
                        OnDebug.Invoke(new DebugEventArgs { message = "Exception during subscriping service " + s.Id, verbose = false });
                }
            }
            foreach (Device child in device.Children)
            {
                AddAllServicesToList(child, subscribe);
            }
        }

        private void Service_StateVariableChanged(object sender, StateVariableChangedEventArgs e)
        {
        }

        private void Service_ServiceInstanceDied(object sender, ServiceInstanceDiedEventArgs e)
        {
        }

        /// <summary>
        /// Works only for a registered deviceServiceId and a non-null parameter array. Each
        /// parameter is converted in place in the caller's array according to parameterDataTypes;
        /// both arrays must be at least as long as parameterNames, otherwise the outer catch
        /// reports a preprocessing error. Only the synchronous path invokes the action, so with
        /// syncInvoke false the result is false and error stays empty. The action's return value is
        /// not passed back.
        /// </summary>
        public bool InvokeAction(bool syncInvoke, string deviceServiceId, string action, string[] parameterNames, object[] parameter, string[] parameterDataTypes, out string error)
        {
            error = "";
            bool ok = false;

            try
            {
                if (_services.ContainsKey(deviceServiceId))
                {
                    ManagedUPnP.Service service = _services[deviceServiceId];
                    System.Action serviceAction = null;

                    if (parameter != null)
                    {
                        for (int i = 0; i < parameterNames.Length; i++)
                        {
                            parameter[i] = UpnpHelperFunctions.GetConvertedValue(parameterDataTypes[i], parameter[i]);
                        }
                        if (syncInvoke)
                        {
                            try
                            {
                                _services[deviceServiceId].InvokeAction(action, parameter);
                                ok = true;
                            }
                            catch (Exception e)
                            {
                                error = "Exception during InvokeSync(): " + e.Message;
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                error = "Exception during Invoke-Preprocessing: " + e.Message;
            }
            return ok;
        }
    }
}
