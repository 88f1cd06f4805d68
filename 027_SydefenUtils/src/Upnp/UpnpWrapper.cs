/*
 * Puts one IUpnpApi implementation behind a fixed class and relays its four events. The
 * constructor picks the implementation from the Apis value and subscribes to its events. Init and
 * the two query methods pass straight through. Close unsubscribes, closes and drops the
 * implementation, so Init, InvokeAction and ReadAllStateVariables must not be called after it.
 */
using Sydefen.DataPackets;
using Sydefen.Definitions;
using System.Collections.Generic;

namespace Sydefen.Utils.Upnp
{
    public class UpnpWrapper
    {
        private IUpnpApi _upnp;

        public event UPnPServiceEventDelegate OnServiceEvent;
        public event DeviceConnectionChangedEventDelegate OnDeviceConnectionchanged;
        public event DebugEventDelegate OnDebug;
        public event VariableChangedEventDelegate OnVariableChanged;

        public UpnpWrapper(Apis api, string deviceUuid)
        {
            CreateUpnp(api, deviceUuid);
        }

        /// <summary>
        /// Apis.Intel and any value other than Apis.Managed both select UpnpApiIntel; only
        /// Apis.Managed selects UpnpApiManaged.
        /// </summary>
        private void CreateUpnp(Apis api, string deviceUuid)
        {
            if (api == Apis.Intel)
            {
                _upnp = new UpnpApiIntel(deviceUuid);
            }
            else if (api == Apis.Managed)
            {
                _upnp = new UpnpApiManaged(deviceUuid);
            }
            else
            {
                _upnp = new UpnpApiIntel(deviceUuid);
            }
            _upnp.OnDebug += _upnp_OnDebug;
            _upnp.OnDeviceConnectionchanged += _upnp_OnDeviceConnectionchanged;
            _upnp.OnServiceEvent += _upnp_OnServiceEvent;
            _upnp.OnVariableChanged += _upnp_OnVariableChanged;
        }

        private void _upnp_OnVariableChanged(VariableChangedEventArgs Args)
        {
            OnVariableChanged?.Invoke(Args);
        }

        private void _upnp_OnServiceEvent(UPnPServiceEventArgs Args)
        {
            OnServiceEvent?.Invoke(Args);
        }

        private void _upnp_OnDeviceConnectionchanged(DeviceConnectionChangedEventArgs Args)
        {
            OnDeviceConnectionchanged?.Invoke(Args);
        }

        private void _upnp_OnDebug(DebugEventArgs Args)
        {
            OnDebug?.Invoke(Args);
        }

        public void Init()
        {
            _upnp.Init();
        }

        /// <summary>
        /// Unsubscribing before closing keeps events raised during shutdown from reaching this
        /// wrapper's listeners. A second Close does nothing because _upnp is already null.
        /// </summary>
        public void Close()
        {
            if (_upnp != null)
            {
                _upnp.OnDebug -= _upnp_OnDebug;
                _upnp.OnDeviceConnectionchanged -= _upnp_OnDeviceConnectionchanged;
                _upnp.OnServiceEvent -= _upnp_OnServiceEvent;
                _upnp.OnVariableChanged -= _upnp_OnVariableChanged;

                _upnp.Close();
                _upnp = null;
            }
        }

        /// <summary>
        /// Arguments, result and error text are those of the implementation; with UpnpApiIntel the
        /// parameter array is also updated in place with the converted and returned values.
        /// </summary>
        public bool InvokeAction(bool syncInvoke, string deviceServiceId, string action, string[] parameterNames, object[] parameter, string[] parameterDataTypes, out string error)
        {
            return _upnp.InvokeAction(syncInvoke, deviceServiceId, action, parameterNames, parameter, parameterDataTypes, out error);
        }

        public bool ReadAllStateVariables(ref Dictionary<string, Dictionary<string, object>> variables, out string error)
        {
            return _upnp.ReadAllStateVariables(ref variables, out error);
        }
    }
}
