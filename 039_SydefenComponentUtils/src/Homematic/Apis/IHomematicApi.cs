/*
 * Defines the event payload classes and the IApi contract that both Homematic backends implement,
 * so HomematicWrapper can drive either one through the same calls. Every operation returns a
 * success flag and passes its data and any error text back through out parameters. Change
 * notifications from the controller come back through OnEvent.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Homematic.Apis
{
    public class EventData
    {
        public string Address;
        public string ValueKey;
        public object Value;
    }

    /// <summary>
    /// Device-management callbacks such as listDevices or newDevices raise this with EventData left
    /// null. Only value-change events fill it.
    /// </summary>
    public class HomematicEventArgs : System.EventArgs
    {
        public EventTypes EventType;
        public string Message;
        public string InterfaceId;
        public EventData EventData;
    }


    interface IApi
    {
        event HomematicEventReceivedDelegate OnEvent;

        /// <summary>
        /// An empty eventIp or a port of zero or less makes the XML-RPC backend skip listener setup
        /// and still return true, so no events arrive.
        /// </summary>
        bool Init(string eventIp, int eventPort, out string error);

        void Close();

        bool RegisterToken(out string newToken, out string error);

        bool GetDevices(out DeviceInfos deviceList, bool readAll, bool readMasterValues, bool masterValuesBulkRequest, out string error);

        bool SetValue(string channelAddress, string dataPointId, object value, out string error);

        bool GetValue(string address, string valueKey, out object value, out string error);

        bool GetSystemVariables(out List<SystemVariable> vars, out string error);

        bool GetDynamicDeviceValues(out DeviceInfos deviceInfos, bool masterValuesBulkRequest, out string error);

        bool GetPrograms(out List<Program> programs, out string error);

        bool GetRssi(out List<Rssi> rssiList, out string error);

        bool ProgramAction(string id, bool active, bool visible, out string error);

        bool ProgramTrigger(string id, out string error);

        bool ClearSystemNotifications(out string error);

        bool GetSystemNotifications(out List<SystemNotification> notifications, out string error);

        /// <summary>
        /// The result dictionary is keyed by device id, with that device's master values as the
        /// list.
        /// </summary>
        bool GetMasterValues(List<string> deviceIds, out Dictionary<string, List<MasterValue>> masterValues, bool bulkRequest, out string error);

        bool SetMasterValue(string deviceId, string name, string valueToSend, out string error);
    }
}
