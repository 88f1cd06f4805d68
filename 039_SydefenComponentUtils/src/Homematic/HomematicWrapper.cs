/*
 * Holds the device, channel, datapoint, program and notification model shared by both backends,
 * plus HomematicWrapper, which picks a backend from the api kind and forwards every call to it
 * unchanged. Events from the backend are re-raised through the wrapper's own OnEvent, from the
 * subscription made in the constructor until Close removes it. Callers construct the wrapper, call
 * Init to set up the event callback, use the data calls, and finish with Close.
 */
using Sydefen.ComponentUtils.Homematic.Apis;
using Sydefen.ComponentUtils.Homematic.XmlApi;
using Sydefen.ComponentUtils.Homematic.XmlRpcApi;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Homematic
{
    public class DeviceInfos
    {
        public List<Device> Device { get; set; }
    }

    /// <summary>
    /// The XML-RPC backend sets Name to the address and Interface to "BidCos-Wired" or "BidCos-RF",
    /// and leaves Reachable and MasterValues null.
    /// </summary>
    public class Device
    {
        public List<MasterValue> MasterValues { get; set; }
        public List<Channel> Channel { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Ise_id { get; set; }
        public string Type { get; set; }
        public string Interface { get; set; }
        public bool? Reachable { get; set; }
    }

    public class Channel
    {
        public List<Datapoint> Datapoint { get; set; }
        public string Name { get; set; }
        public string Room { get; set; }
        public string Function { get; set; }
        public string Address { get; set; }
        public string Ise_id { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// From the XML-RPC backend, Index and Name hold the same number as text. Direction is
        /// "SENDER", "RECEIVER" or null when the controller gave no direction.
        /// </summary>
        public string Index { get; set; }
        public string Direction { get; set; }
        public string Visible { get; set; }
        public string Operate { get; set; }
    }

    public class Datapoint
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Ise_id { get; set; }
        public string Value { get; set; }
        public string Valuetype { get; set; }
        public string Valueunit { get; set; }
        public string Timestamp { get; set; }
        /// <summary>
        /// Holds the operations byte as decimal text. Example: a byte of 5 becomes "5".
        /// </summary>
        public string Operations { get; set; }
    }

    public class MasterValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Program
    {
        public string Id { get; set; }
        public string Active { get; set; }
        public string Timestamp { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Visible { get; set; }
        public string Operate { get; set; }
    }

    public class Rssi
    {
        public string Device { get; set; }
        public string Rx { get; set; }
        public string Tx { get; set; }
    }

    public class SystemNotification
    {
        public string Ise_id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Timestamp { get; set; }
    }

    public class SystemVariable
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Ise_id { get; set; }
        public string Unit { get; set; }
        public string Type { get; set; }
    }

    public class HomematicWrapper
    {
        private IApi _api;
        public event HomematicEventReceivedDelegate OnEvent;

        /// <summary>
        /// Only XmlRpc and Xml create a backend. For any other kind, _api stays null. The XML-RPC
        /// backend uses only ip and timeout, in seconds, and port and sid go only to the Xml
        /// backend.
        /// </summary>
        public HomematicWrapper(Definitions.Homematic.Api api, string ip, int port, string sid, int timeout)
        {
            if (api == Definitions.Homematic.Api.XmlRpc)
            {
                _api = new XmlRpcApi.XmlRpcApi(ip, timeout);
            }
            else if (api == Definitions.Homematic.Api.Xml)
            {
                _api = new XmlApi.XmlApi(ip, port, sid, timeout);
            }

            if (_api != null)
            {
                _api.OnEvent += _api_OnEvent;
            }
        }

        private void _api_OnEvent(HomematicEventArgs Args)
        {
            OnEvent?.Invoke(Args);
        }


        /// <summary>
        /// Only Init and Close check for a missing backend. The other methods dereference _api
        /// directly, so they need a known api kind.
        /// </summary>
        public bool Init(string eventIp, int eventPort, out string error)
        {
            error = "";
            if (_api == null)
            {
                error = "API not existing";
                return false;
            }

            return _api.Init(eventIp, eventPort, out error);
        }

        public void Close()
        {
            if (_api == null)
                return;

            // Unsubscribing before the backend closes keeps late callbacks from reaching wrapper
            // subscribers during shutdown.
            _api.OnEvent -= _api_OnEvent;
            _api.Close();
        }

        /// <summary>
        /// The XML-RPC backend ignores all three flags and always lists wired and RF devices.
        /// </summary>
        public bool GetDevices(out DeviceInfos deviceList, bool readAll, bool readMasterValues, bool masterValuesBulkRequest, out string error)
        {
            return _api.GetDevices(out deviceList, readAll, readMasterValues, masterValuesBulkRequest, out error);
        }

        /// <summary>
        /// The XML-RPC backend always succeeds here with an empty token.
        /// </summary>
        public bool RegisterToken(out string newToken, out string error)
        {
            return _api.RegisterToken(out newToken, out error);
        }

        public bool GetValue(string address, string valueKey, out object value, out string error)
        {
            return _api.GetValue(address, valueKey, out value, out error);
        }

        /// <summary>
        /// With the XML-RPC backend this call, and the program, RSSI, notification, system variable
        /// and master value calls below, return false with "Not implemented."
        /// </summary>
        public bool GetDynamicDeviceValues(out DeviceInfos deviceList, bool masterValuesBulkRequest, out string error)
        {
            return _api.GetDynamicDeviceValues(out deviceList, masterValuesBulkRequest, out error);
        }

        public bool SetValue(string address, string valueKey, object value, out string error)
        {
            return _api.SetValue(address, valueKey, value, out error);
        }

        public bool GetPrograms(out List<Program> programs, out string error)
        {
            return _api.GetPrograms(out programs, out error);
        }

        public bool GetRssi(out List<Rssi> rssiList, out string error)
        {
            return _api.GetRssi(out rssiList, out error);
        }

        public bool ProgramAction(string id, bool active, bool visible, out string error)
        {
            return _api.ProgramAction(id, active, visible, out error);
        }

        public bool ProgramTrigger(string id, out string error)
        {
            return _api.ProgramTrigger(id, out error);
        }

        public bool ClearSystemNotifications(out string error)
        {
            return _api.ClearSystemNotifications(out error);
        }

        public bool GetSystemNotifications(out List<SystemNotification> notifications, out string error)
        {
            return _api.GetSystemNotifications(out notifications, out error);
        }

        public bool GetSystemVariables(out List<SystemVariable> vars, out string error)
        {
            return _api.GetSystemVariables(out vars, out error);
        }

        public bool GetMasterValues(List<string> deviceIds, out Dictionary<string, List<MasterValue>> masterValues, bool bulkRequest, out string error)
        {
            return _api.GetMasterValues(deviceIds, out masterValues, bulkRequest, out error);
        }

        public bool SetMasterValue(string deviceId, string name, string valueToSend, out string error)
        {
            return _api.SetMasterValue(deviceId, name, valueToSend, out error);
        }
    }
}
