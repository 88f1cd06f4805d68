/*
 * Internal contract for a UPnP back end: four change events, Init and Close, and two calls that
 * return a bool and an out error string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sydefen.Utils.Upnp
{
    internal interface IUpnpApi
    {
        event UPnPServiceEventDelegate OnServiceEvent;
        event DeviceConnectionChangedEventDelegate OnDeviceConnectionchanged;
        event DebugEventDelegate OnDebug;
        event VariableChangedEventDelegate OnVariableChanged;
        void Init();
        void Close();
        bool InvokeAction(bool syncInvoke, string deviceServiceId, String action, String[] parameterNames, Object[] parameter, String[] parameterDataTypes, out String error);
        /// <summary>
        /// Passed by ref, so an implementation may replace the dictionary outright.
        /// </summary>
        bool ReadAllStateVariables(ref Dictionary<string, Dictionary<string, object>> variables, out String error);
    }
}
