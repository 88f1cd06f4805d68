/*
 * Defines what a Homematic access layer offers: set-up with an address and port for incoming
 * events, token registration, data point reads and writes, queries for devices, programs, RSSI,
 * notifications, variables and master values, and shutdown. Every method except Close returns a
 * bool and passes an error string out; query results also come back through out parameters, and
 * pushed events arrive through OnEvent.
 */
using Sydefen.ComponentUtils.Homematic.Apis;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Homematic;

internal interface IApi
{
    event HomematicEventReceivedDelegate OnEvent;
    bool Init(string eventIp, int eventPort, out string error);
    void Close();
    bool RegisterToken(out string newToken, out string error);
    bool GetDevices(out DeviceInfos deviceList, bool readAll, bool readMasterValues, bool masterValuesBulkRequest, out string error);
    /// <summary>
    /// Values go in and out as object, so callers convert them to the data point's type themselves.
    /// </summary>
    bool GetValue(string channelAddress, string dataPointId, out object value, out string error);
    bool SetValue(string channelAddress, string dataPointId, object value, out string error);
    bool GetDynamicDeviceValues(out DeviceInfos deviceInfos, bool masterValuesBulkRequest, out string error);
    bool GetPrograms(out List<Program> programs, out string error);
    bool GetRssi(out List<Rssi> rssiList, out string error);
    bool ProgramAction(string id, bool active, bool visible, out string error);
    bool ProgramTrigger(string id, out string error);
    bool ClearSystemNotifications(out string error);
    bool GetSystemNotifications(out List<SystemNotification> notifications, out string error);
    bool GetSystemVariables(out List<SystemVariable> vars, out string error);
    bool GetMasterValues(List<string> deviceIds, out Dictionary<string, List<MasterValue>> masterValues, bool bulkRequest, out string error);
    /// <summary>
    /// Unlike SetValue, the master value is passed as a string.
    /// </summary>
    bool SetMasterValue(string deviceId, string name, string valueToSend, out string error);
}
