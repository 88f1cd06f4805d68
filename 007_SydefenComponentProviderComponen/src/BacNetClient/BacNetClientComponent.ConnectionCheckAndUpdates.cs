using System;
using System.Collections.Generic;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Component.Definitions;
using Sydefen.Component.PropertyWrappers.Container;
using Sydefen.Component.PropertyWrappers;
using Sydefen.Definitions.BacNet;
using Sydefen.ComponentUtils.HostedServices;
using System.Threading.Tasks;
using Sydefen.Component.Definitions.Communication;
using System.IO.BACnet;
using Sydefen.Component.Definitions.Templates;
using Sydefen.DataPackets;
using System.Timers;
using Sydefen.ComponentProvider.Components.BacNetClient;




namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    /// <summary>
    /// Component for BACnet client communication.
    /// </summary>
    public partial class BacNetClientComponent : SydefenComponent
    {

        #region Timer


        #region Connection Check

        /// <summary>
        /// Any existing timer is detached first, so a repeated start cannot leave two timers firing
        /// the handler.
        /// </summary>
        private void Timer_ConnectionCheck_Start()
        {
            if (this._TimerConnectionCheck != null)
            {
                Timer_ConnectionCheck_Stop();
            }

            this._TimerConnectionCheck = new Timer();

            this._TimerConnectionCheck.Interval = 30000; //30 seconds
            this._TimerConnectionCheck.Elapsed += this._TimerConnectionCheck_Elapsed;
            this._TimerConnectionCheck.Start();
        }

        private void Timer_ConnectionCheck_Stop()
        {
            if (this._TimerConnectionCheck != null)
            {
                // The handler is detached before the timer is dropped, so a stopped timer no
                // longer holds a reference to this component.
                this._TimerConnectionCheck.Elapsed -= this._TimerConnectionCheck_Elapsed;
                this._TimerConnectionCheck.Stop();

                this._TimerConnectionCheck = null;
            }

        }



        void _TimerWhois_Elapsed(object sender, ElapsedEventArgs e)
        {
            // If the driver has been deactivated - shut down timer and exit routine.
            if (this._DriverActivated == false) return;

            // Send broadcast "WhoIs" 
            if (this._client != null)
            {
                _client.WhoIs();
            }
        }



        void _Timer_Resubscription_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped while a pass runs and restarted only at the end. This keeps
            // passes from overlapping when a pass takes longer than the interval. An early return
            // on deactivation leaves the timer stopped.
            this._TimerResubscription.Stop();

            // If the driver has been deactivated - shut down timer and exit routine
            if (this._DriverActivated == false) return;

            string msg = "Resubscription timer elapsed - refresh subscriptions of each device.";
            PrintRuntimeDebugMessage(msg, false);

            SimpleTrace.Info("Bacnet Client - " + msg);

            foreach (uint deviceId in this.Devices.Keys)
            {
                // Renew is sent for every listed device. Offline devices and devices without COV
                // are filtered out inside the method.
                this.SubscribeCOV4AllChannels(deviceId, SubscriptionType.Renew, this._Property_SubscripeAllObjects, this._Property_SequentialDevicePolling);

            }

            // Re-enable timer.
            if (_TimerResubscription != null && _StopRequested == false)
            {
                this._TimerResubscription.Start();
            }

        }

        void _TimerConnectionCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped for the same reason as the resubscription timer. Both the
            // deactivation return and the disabled cyclic check leave it stopped for good, until
            // Timer_ConnectionCheck_Start runs again.
            this._TimerConnectionCheck.Stop();

            // If the driver has been deactivated - shut down timer and exit routine.
            if (this._DriverActivated == false) return;

            if (this._CyclicServerStateCheck == false) return;

            CheckConnection();

            // Re-enable timer.
            if (this._TimerConnectionCheck != null && this._StopRequested == false)
            {
                this._TimerConnectionCheck.Start();
            }
        }


        private void CheckConnection()
        {
            bool result = false;

            foreach (uint deviceId in Devices.Keys)
            {
                BacnetDevice device = Devices[deviceId];

                bool changed = false;

                // A device that was heard from since the last check, for example through a COV or
                // an I-Am, counts as online without a read. The flag is then consumed, so the next
                // cycle has to reach the device again. A read result is stored back into the flag,
                // so a device that answers a probe is treated as online for the next cycle without
                // another read.
                if (device.ReachedSinceLastCheck == true)
                {
                    device.ReachedSinceLastCheck = false;
                    changed = true;
                }
                else
                {


                    // Without a configured status object, the probe reads the device object's
                    // name. A successful read counts as reached, whatever name comes back.
                    if (device.StatusObject == null)
                    {
                        PrintRuntimeDebugMessage($"Device {deviceId} Read status object <DEVICE>", true);

                        BacnetValue tmp;
                        changed = ReadValue(deviceId, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, deviceId), BacnetPropertyIds.PROP_OBJECT_NAME, out tmp);

                    }
                    else
                    {
                        PrintRuntimeDebugMessage($"Device {deviceId} Read status object <{device.StatusObject.Name}>", true);

                        changed = UpdateChannel(device.StatusObject);
                    }


                    device.ReachedSinceLastCheck = changed;
                }


                bool? oldStatus = device.Online;

                device.Online = changed;

                if (changed == true)
                {
                    // at least one server can be reached
                    result = true;
                }
                else
                {
                    // in this case, it is impossible to know wether it is still subscribed or not.
                    device.Subscribed = null;

                }

                
                // The per-device status is sent only on a transition. The first check also sends,
                // because Online starts out null.
                if (oldStatus != changed)
                {
                    SharedProperty spDeviceStatus = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(deviceId, "SpNameSuffixDeviceStatus"));

                    spDeviceStatus?.SendValue(changed);
                }
            }


            if (result == false)
            {

                PrintRuntimeDebugMessage("None of the servers could be reached.", false);
            }


            // send change notification only, if bulk state is different from prev. cycle
            if (_AtLeastOneServerConnected != result)
            {           
                _spOutDriverState.SendValue(result);
            }

            _AtLeastOneServerConnected = result;



        }


        /// <summary>
        /// Will subscribe or unsubscribe all objects of the device identified by it's device Id.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="subType"></param>
        /// <param name="subscripeUnusedObjects"></param>
        /// <param name="runAsTask"></param>
        private void SubscribeCOV4AllChannels(uint deviceId,  SubscriptionType subType, bool subscripeUnusedObjects = false, bool runAsTask = true)
        {

            string subTypeTxt = "Subscription";
            if (subType == BacNetClientComponent.SubscriptionType.Unsubscribe)
            {
                subTypeTxt = "Unsubscription";

            }
            else if (subType == BacNetClientComponent.SubscriptionType.Renew)
            {
                subTypeTxt = "Resubscribe";
            }

            if (Devices.ContainsKey(deviceId))
            {
                var device = Devices[deviceId];
                if (device != null)
                {
                    // Perform (un)subscription only, if the device is currently reached
                    if (device.Online != true)
                    {
                        PrintRuntimeDebugMessage($"Device {deviceId}is offline - skip (un)subscription", true);
                        return;

                    }

                    // Perofmr unsubscription only, if the device is currently beliefed to be subscribed
                    // Avoid double unsubscription, as this may crash some devices.
                    if (subType == BacNetClientComponent.SubscriptionType.Unsubscribe)
                    {
                        // A device whose subscription state is null (unknown) is not unsubscribed
                        // either.
                        if (device.Subscribed != true)
                        {
                            PrintRuntimeDebugMessage($"Device {deviceId}: Do not perform unsubscription as device is not marked as subscribed", true);
                            return;

                        }
                    }

                    if (device.UpdateType == ValueUpdateTypes.Subscribe || device.UpdateType == ValueUpdateTypes.CyclicAndSubscribe)
                    {
                        // Get supported Functions of Device

                        bool supportedFunctions_READ_PROPERTY = true;
                        bool supportedFunctions_CONFIRMED_COV_NOTIFICATION = true;
                        bool supportedFunctions_UNCONFIRMED_COV_NOTIFICATION = true;

                        // The default of all '1' is replaced whenever the read succeeds. Without a
                        // successful read, the method returns before this value is used.
                        string strSupportedFunctions = "111111111111111111111111111111";

                        BacnetValue val;
                        // Read supported functions
                        if (ReadValue(deviceId, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, deviceId), BacnetPropertyIds.PROP_PROTOCOL_SERVICES_SUPPORTED, out val))
                        {
                            // reverse order!
                            try
                            {
                                strSupportedFunctions = val.Value.ToString();

                                // The services-supported bit string is indexed here by fixed
                                // positions 5, 1 and 28. A string shorter than 29 characters
                                // throws, which the empty catch below swallows, so no
                                // (un)subscription happens for that device.
                                supportedFunctions_READ_PROPERTY = strSupportedFunctions[5] == '1';
                                supportedFunctions_CONFIRMED_COV_NOTIFICATION = strSupportedFunctions[1] == '1';
                                supportedFunctions_UNCONFIRMED_COV_NOTIFICATION = strSupportedFunctions[28] == '1';

                                if (supportedFunctions_READ_PROPERTY == true)
                                {
                                    string bitCorrectionTxt = "";

                                    // Search for supported qualities with smallest bandwith consumption
                                    bool confirmedNotifications = this._Property_ConfirmedNotifications;

                                    // The configured notification kind gives way to whichever kind
                                    // the device reports it supports. If the device supports
                                    // neither, the configured kind is kept.
                                    if ((_Property_ConfirmedNotifications == true) && (supportedFunctions_CONFIRMED_COV_NOTIFICATION == false))
                                    {
                                        // if confirmed notifications are to be used - and device does not support it - go with unconfirmed notifications

                                        confirmedNotifications = false;
                                        bitCorrectionTxt = " (device don't support confirmed notifications)";

                                    }
                                    else if ((_Property_ConfirmedNotifications == false) && (supportedFunctions_UNCONFIRMED_COV_NOTIFICATION == false))
                                    {
                                        // if unconfirmed notifications are to be used - and device does not support it - go with confirmed notifications

                                        confirmedNotifications = true;
                                        bitCorrectionTxt = " (device don't support unconfirmed notifications)";

                                    }


                                    PrintRuntimeDebugMessage($"Device {deviceId}: Perform COV {subTypeTxt}{bitCorrectionTxt}", true);

                                    if (runAsTask == true)
                                    {
                                        // The task is started and not awaited, so the caller
                                        // returns before the subscription pass ends. Overlapping
                                        // passes are dropped by the SubscriptionRunning guard.
                                        var t1 = new Task(() => SubscripeDevice(device, deviceId, subType, confirmedNotifications, subscripeUnusedObjects));
                                        t1.Start();
                                    }
                                    else
                                    {
                                        SubscripeDevice(device, deviceId, subType, confirmedNotifications, subscripeUnusedObjects);

                                    }

                                }
                                else
                                {
                                    PrintRuntimeDebugMessage($"Device {deviceId}: Don't supports cov subscriptions", true);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            PrintRuntimeDebugMessage($"Device {deviceId}: Not reachable - do not perform unsubscription", false);
                            return;
                        }

                    }
                    else
                    {
                        PrintRuntimeDebugMessage($"Device {deviceId}: Do not perform COV {subTypeTxt}, because COV is not set", true);
                        return;

                    }





                }
            }
            else
            {
                PrintRuntimeDebugMessage($"Device {deviceId}: Do not perform COV {subTypeTxt}, because device is not in device list", true);

            }


        }

        private void SubscripeDevice(BacnetDevice device,uint deviceId, SubscriptionType subType, bool confirmedNotifications, bool subscripeUnusedObjects = false)
        {
            // This guard keeps a subscription pass from starting while an earlier one, possibly
            // running as a task, is still looping over the same device. The flag is cleared at the
            // end even when an exception is swallowed, because the catch does not rethrow.
            if (device.SubscriptionRunning == true)
            {
                // previously triggered subscripton still running.
                return;
            }

            device.SubscriptionRunning = true;

            try
            {
                string subTypeTxt = "Subscription";
                if (subType == BacNetClientComponent.SubscriptionType.Unsubscribe)
                {
                    subTypeTxt = "Unsubscription";

                }
                else if (subType == BacNetClientComponent.SubscriptionType.Renew)
                {
                    subTypeTxt = "Resubscribe";
                }
                BacnetAddress adr = DeviceAddr(deviceId);

                if (_client != null && adr != null)
                {

                    PrintRuntimeDebugMessage($"Device {deviceId} ({adr}): Perform {subTypeTxt}.");
                    SimpleTrace.Info($"Device {deviceId} ({adr}): Perform {subTypeTxt}.");

                    int consecutiveErrors = 0;
                    bool deviceStillReachable = true;

                    foreach (BacNetClientChannel channel in device.Objects.Values)
                    {
                        // _client can be nulled while this pass runs as a task, so it is checked
                        // again for every channel rather than once before the loop.
                        if (_client == null)
                        {
                            deviceStillReachable = false;

                            PrintRuntimeDebugMessage($"Device {deviceId} ({adr}) - SubscripeDevice() - break loop as client is no longer valid.", true);
                            SimpleTrace.Error($"Bacnet Client Device {deviceId} ({adr}) - SubscripeDevice() break loop as client is no longer valid.");

                            break;
                        }

                        // Check whether the SP is linked or not!

                        if ((channel.Use == true))
                        {
                            // Channels that are not linked anywhere are skipped unless all objects
                            // are to be subscribed. This keeps the number of subscriptions on the
                            // device down.
                            if ((subscripeUnusedObjects == true) || (CheckIsNodeUsed(channel) == true))
                            {

                                try
                                {
                                    bool unsubscribeVsSubscribe = (subType == BacNetClientComponent.SubscriptionType.Unsubscribe);
                                    bool confirmedNotificationsCorrected = (subType == BacNetClientComponent.SubscriptionType.Unsubscribe) ? false : confirmedNotifications;
                                    // Lifetime is in seconds and outlasts the resubscription
                                    // interval by one minute, so a renewal lands before the device
                                    // drops the subscription. Example: an interval of 10 minutes
                                    // gives 10*60+60 = 660 seconds. Unsubscribe always sends 0.
                                    uint lifetime = (uint)((subType == BacNetClientComponent.SubscriptionType.Unsubscribe) ? 0 : ((_Property_ResubscriptionIntervall * 60) + 60));

                                    // A renewal reuses the channel's existing process identifier
                                    // so the device refreshes the same subscription instead of
                                    // creating a second one. A new id is drawn only on a first
                                    // subscribe, or on a renew for a channel that never got one
                                    // (id 0).
                                    if ((subType == BacNetClientComponent.SubscriptionType.Subscribe) || (subType == BacNetClientComponent.SubscriptionType.Renew && channel.SubscriptionId == 0))
                                    {
                                        // only assign a subscription number to channels, if it has been subscribed (not unsubscribed or reniewed)
                                        channel.SubscriptionId = ++_NextsubscriptionId;
                                    }


                                    BacnetObjectId bacObjId = new BacnetObjectId(channel.ObjectType, channel.ObjectInstance);

                                    if (!unsubscribeVsSubscribe)
                                    {
                                        // SubscriptionCount goes up before the request is sent, so
                                        // it counts attempts, not successes. Unsubscribe requests
                                        // are not counted.
                                        this.SubscriptionCount++;

                                    }

                                    bool subscribeSucceeded = _client.SubscribeCOVRequest(adr, bacObjId, channel.SubscriptionId, unsubscribeVsSubscribe, confirmedNotificationsCorrected, lifetime, 0);

                                    string traceMsg;

                                    if (subscribeSucceeded == true)
                                    {
                                        consecutiveErrors = 0;

                                        traceMsg = $"Device {deviceId} ({adr}): {subTypeTxt} succeeded for object {bacObjId.type.ToString()}({bacObjId.instance})";


                                    }
                                    else
                                    {
                                        consecutiveErrors++;

                                        if (!unsubscribeVsSubscribe)
                                        {
                                            this.SubscriptionErrorCount++;

                                        }

                                        traceMsg = $"Device {deviceId} ({adr}): {subTypeTxt} failed for object {bacObjId.type.ToString()}({bacObjId.instance})";
                                        SimpleTrace.Error(traceMsg);

                                        // Failures only count when they come one after another,
                                        // because every success resets the counter. With a
                                        // threshold of 3, the pattern fail, fail, ok, fail, fail,
                                        // fail stops at the sixth object.
                                        if (consecutiveErrors >= _Property_StopAfterXSucessiveErrors)
                                        {
                                            deviceStillReachable = false;

                                            PrintRuntimeDebugMessage($"SubscripeDevice() found {_Property_StopAfterXSucessiveErrors} sucessive errors - break as server may not respond anymore.");

                                            break;
                                        }


                                    }

                                    PrintRuntimeDebugMessage(traceMsg, true);

                                }
                                catch (Exception ex)
                                {

                                    PrintRuntimeDebugMessage($"Device {deviceId} ({adr}): {subTypeTxt} exception for channel {channel.BacNetObjectName}: {ex.Message}", true);
                                    SimpleTrace.Error($"Bacnet Client - {subTypeTxt} exception for channel {channel.BacNetObjectName} of device {deviceId}: {ex.Message}");
                                }
                            }
                            else
                            {
                                PrintRuntimeDebugMessage($"Device {deviceId} ({adr}): Do not subscribe object {channel.BacNetObjectName} (not used in project)", true, true);

                            }

                        }
                        else
                        {
                            PrintRuntimeDebugMessage($"Device {deviceId} ({adr}): Do not subscribe object {channel.BacNetObjectName} (not used in project)", true, true);

                        }


                    }

                    // Subscribed becomes true only after a subscribe or renew pass that was not
                    // cut short by a dead client or too many failures in a row. Any unsubscribe
                    // pass sets it to false. Individual failures that stay under the threshold
                    // still count as subscribed.
                    device.Subscribed = ((subType != BacNetClientComponent.SubscriptionType.Unsubscribe) && (deviceStillReachable == true));
                }
                else
                {

                    PrintRuntimeDebugMessage($"{subTypeTxt}  - Server with device ID {deviceId} not found.");

                }
            }
            catch
            { }

            device.SubscriptionRunning = false;
        }


        /// <summary>
        /// Will check wether SP is linked by a MQTT driver or not.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns>True: MQTT gateway driver linked to this object. False: Not linked to a MQTT gateway driver.</returns>
        private bool CheckIsNodeUsed(BacNetClientChannel channel)
        {

            // we dont have to check PV as this is a component SP output = SP Value is always link with this driver!
            if (_spDriverConnectMqtt.NETID != 0)
            {
                return true;
            }


            // Check for file output
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixFile_Buffer"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixFile_Position"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixFile_ReadTrigger"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTrendlog"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }


            // Check for other linked variants
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpValue"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpTextRepresentation"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpRelinquish"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixDateTime_Time"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixDateTime_Date"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixDateTime_DateTime"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpUnit"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }

            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpLimitExceeded"));

            if (sp != null)
            {
                if (sp.NETID > 0)
                {
                    return true;
                }
            }



            return false;
        }

        #endregion




        #endregion

        #region Update Logic

        /// <summary>
        /// expects a 16bit encoded byte array containing ASCII chars otherwise it will fail!
        /// Reason: Bacnet is able to store 3byte character orf other codepages as UTF8
        /// however: the .NET Framework is unable to convert those UTF encodings
        /// if you get invalid results (e.g. if the bacnet server fails to code the 16 bit representation to byte[]),
        /// consider using utf8 representative
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        static string GetStringFromByteArray(byte[] bytes)
        {
            // The bytes are read as UTF-8 and re-encoded to UTF-16 only to be decoded again. The
            // result is the same text as decoding them as UTF-8 directly. Invalid sequences become
            // replacement characters.
            byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Unicode, bytes);
            return System.Text.Encoding.Unicode.GetString(temp);
        }


        /// <summary>
        /// Gets called whenever a BACnet COV notification is received!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="adr"></param>
        /// <param name="invoke_id"></param>
        /// <param name="subscriberProcessIdentifier"></param>
        /// <param name="initiatingDeviceIdentifier"></param>
        /// <param name="monitoredObjectIdentifier"></param>
        /// <param name="timeRemaining"></param>
        /// <param name="need_confirm"></param>
        /// <param name="values"></param>
        /// <param name="max_segments"></param>
        private void handler_OnCOVNotification(System.IO.BACnet.BacnetClient sender, System.IO.BACnet.BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, System.IO.BACnet.BacnetObjectId initiatingDeviceIdentifier, System.IO.BACnet.BacnetObjectId monitoredObjectIdentifier, uint timeRemaining, bool need_confirm, ICollection<System.IO.BACnet.BacnetPropertyValue> values, System.IO.BACnet.BacnetMaxSegments max_segments)
        {
            // If the driver has been deactivated - exit routine.
            if (this._DriverActivated == false) return;
            

            this.CovNotificationCount++;

            try
            {



                foreach (BacnetPropertyValue value in values)
                {
                    // Iterating over a struct gives a read-only element. The copy gives a local
                    // that can be used freely below.
                    BacnetPropertyValue value_copy = value;

                    switch ((BacnetPropertyIds)value_copy.property.propertyIdentifier)
                    {

                        // Present Value
                        case BacnetPropertyIds.PROP_PRESENT_VALUE:

                            if (Devices.ContainsKey(initiatingDeviceIdentifier.instance))
                            {
                                BacnetDevice device = Devices[initiatingDeviceIdentifier.instance];

                                // Is present value, but for which object?
                                string key = GetChannelSpecificString(monitoredObjectIdentifier.type, (int)monitoredObjectIdentifier.type, monitoredObjectIdentifier.instance);

                                // The key must be built the same way the channel dictionary was
                                // filled, or every COV is logged as an unknown object.
                                if (device.Objects.ContainsKey(key))
                                {
                                    // Try to get value from cov notify
                                    object currentObjectValue = (value_copy.value != null && value_copy.value.Count > 0) ? value_copy.value[0].Value : null;

                                    PrintRuntimeDebugMessage($"Device {initiatingDeviceIdentifier.instance}: COV received for channel {key}: {currentObjectValue}", true);

                                    BacNetClientChannel channel = device.Objects[key];

                                    //  Update value in sharedproperty and all dynamic members        
                                    HandleValue(channel, currentObjectValue, true);


                                    SendValueToDriverGateways(channel, currentObjectValue);

                                }
                                else
                                {
                                    PrintRuntimeDebugMessage("COV received, but object " + key + " not found.", false);
                                }

                            }
                            else
                            {
                                PrintRuntimeDebugMessage("COV received, but device " + initiatingDeviceIdentifier.instance.ToString() + " not found.", false);
                            }



                            break;


                    }

                }


                // Send ACK if required.
                if (need_confirm)
                {
                    sender.SimpleAckResponse(adr, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_COV_NOTIFICATION, invoke_id);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("BacNetClient handler_OnCOVNotification() Exception: " + ex.Message);
                PrintRuntimeDebugMessage("handler_OnCOVNotification() Exception: " + ex.Message, false);
            }

        }



        void UpdateTextRepresentation(BacNetClientChannel channel, object currentObjectValue)
        {
            // create temporary member texts flag to avoid frequent and expensive dictionary lookups
            int unitID = channel.UnitCode;

            string unit = GetUnitFromUnitId(unitID);


            string currentMemberText = "";

            int multiStateRepresentationsRef = channel.TextReferenceId;




            // if channge pointer to multistate representation(-1) is set and device object type Multi-state
            if (multiStateRepresentationsRef != -1)
            {
                // A value that Convert.ToUInt32 cannot take, such as null, which gives 0, or a
                // negative number, which throws, ends up here. The text is then "n.a." or an
                // exception reaches the caller.
                currentMemberText = GetMultiStateRepresentation(System.Convert.ToUInt32(currentObjectValue), multiStateRepresentationsRef, channel.ObjectType);
            }
            else if(currentObjectValue != null)
            {
                // this is a odd behaviour from bacnet: some applications define a strictly defined string type (maximum 47 chars!), which is easy - but some applications define 
                // a binary encoded character array (e.g. a byte[] which holds the values of the 2 Byte encoded characters - this 
                // works, as bacnet is stricly forwards compatible - meaning, that one protocol version can not invalidate any previous type, so the 
                // case that a string field may be larger than 47 characters cannot happen

                if (channel.ObjectType == BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE)
                {
                    if (currentObjectValue.GetType() == typeof(byte[]))
                    {
                        currentMemberText = GetStringFromByteArray((byte[])currentObjectValue);
                    }
                    else if (currentObjectValue.GetType() == typeof(char[]))
                    {
                        currentMemberText = GetStringFromCharArray((char[])currentObjectValue);
                    }
                }
                else
                {
                    // For any other type, the value's ToString is joined with the unit, e.g. "21.5
                    // °C". When the unit id is not in the table, a trailing space remains.
                    currentMemberText = currentObjectValue.ToString() + " " + unit;
                }


            }

            SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpTextRepresentation"));

            if (sharedProperty != null)
            {
                sharedProperty.SendValue(currentMemberText);
            }





        }

        /// <summary>
        /// Tries to convert a charArray into an UTF8 encoded string.
        /// 
        /// The C# framework is in most cases not able to convert chars other than UTF8, which is the
        /// most common encoding but not the only one allowed by the bacnet protocol!
        /// 
        /// </summary>
        /// <param name="chars"></param>
        /// <returns></returns>
        static string GetStringFromCharArray(char[] chars)
        {
            byte[] bytes = new byte[chars.Length];

            for (int i = 0; i < chars.Length; i++)
            {
                // Each char is cut to its low byte, so this only holds for arrays that carry one
                // byte per char. Higher code units lose their upper byte.
                bytes[i] = (byte)chars[i];
            }

            // Convert bytes to UTF8
            byte[] utf8 = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Unicode, bytes);

            // Return string
            return System.Text.Encoding.Unicode.GetString(utf8);
        }

        private string GetUnitFromUnitId(int unitID)
        {
            string result = "";
            if (_Units.ContainsKey(unitID))
            {
                result = _Units[unitID];
            }

            return result;
        }


        /// <summary>
        /// Will request a multistate text identified by its reference index.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="referenceIndex"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        private string GetMultiStateRepresentation(uint value, int referenceIndex, BacnetObjectTypes objectType)
        {
            string result = "n.a.";

            // Array gets generated from 0 .. N-1, 
            // but property value reference number from 1 .. N for multi-state objects;
            // a binary object's value 0 or 1 takes its inactive or active text at index 0 or 1.
            uint firstValue = (objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT || objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT || objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE) ? 1u : 0u;

            if ((value >= firstValue) && (_MultiStateRepresentations.ContainsKey(referenceIndex) && _MultiStateRepresentations[referenceIndex].Count > value - firstValue))
            {
                result = _MultiStateRepresentations[referenceIndex][(int)(value - firstValue)];
            }

            return result;
        }


        /// <summary>
        /// Called whenever a "WhoIs" request is received - will answer with an "I'am" of our device id.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="adr"></param>
        /// <param name="low_limit"></param>
        /// <param name="high_limit"></param>
        private void handler_OnWhoIs(System.IO.BACnet.BacnetClient sender, System.IO.BACnet.BacnetAddress adr, int low_limit, int high_limit)
        {
            // If the driver has been deactivated - exit routine.
            if (this._DriverActivated == false) return;

            try
            {
                // Verify request
                if (low_limit != -1 && _Property_DeviceId < low_limit) return;
                if (high_limit != -1 && _Property_DeviceId > high_limit) return;

                // Send I'am request
                sender.Iam((uint)_Property_DeviceId, System.IO.BACnet.BacnetSegmentations.SEGMENTATION_BOTH, 260, null);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("BacNetServer - OnWhoIs() Exception: " + ex.Message);
                PrintRuntimeDebugMessage("OnWhoIs() Exception: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Called whenever a client receives an "I'am" request - will update the client's list of devices before shared nodes get called!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="adr"></param>
        /// <param name="device_id"></param>
        /// <param name="max_apdu"></param>
        /// <param name="segmentation"></param>
        /// <param name="vendor_id"></param>
        private void handler_OnIam(System.IO.BACnet.BacnetClient sender, System.IO.BACnet.BacnetAddress adr, uint device_id, uint max_apdu, System.IO.BACnet.BacnetSegmentations segmentation, ushort vendor_id)
        {
            // If the driver has been deactivated - exit routine.
            if (this._DriverActivated == false) return;

            // Skip requests of our own device id.
            if (device_id == _Property_DeviceId) return;

            try
            {
                this.PrintRuntimeDebugMessage("handler_OnIam() received from device " + device_id.ToString() + " at address " + adr.ToString(), false);

                if (Devices.ContainsKey(device_id))
                {
                    // BAChnet device is already listed:

                    BacnetDevice device = Devices[device_id];


                    // Checking device of cyclic update is enabled, we need to have the ID, so we can check which channels have been activated!
                    bool registered = device.BacnetDeviceObject != null;


                    string traceMessage = $"device {device_id} ({adr}): ";


                    bool subscribe = false;

                    // device is not registered yet:
                    if (registered == false)
                    {
                        device.BacnetDeviceObject = new BacNode(adr, device_id);

                        subscribe = true;

                        traceMessage += "Unregistered yet -> Performing Subscibe";
                    }
                    else
                    {
                        // device is already known
                        if (device.DeviceChannel.ResubscribeOnIam == true)
                        {
                            subscribe = true;

                            traceMessage += $"Perform (Re)subscribe for this device on each I'am";
                        
                        }
                        else
                        { 
                            if (device.Subscribed == true)
                            {
                                traceMessage += "Already registered and marked subscribed.";
                            }
                            else
                            {
                                subscribe = true;

                                traceMessage += "Already registered but marked unsubscribed (or unknown doe to temporarry disconnect) -> Performing Subscibe";

                            }
                        }

                    }


                    // An I-Am proves the device is reachable. Status is set here before
                    // subscribing, because SubscribeCOV4AllChannels skips devices that are not
                    // Online.
                    if (device.Online != true)
                    {
                        device.Online = true;

                        SharedProperty spDeviceStatus = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(device_id, "SpNameSuffixDeviceStatus"));

                        spDeviceStatus?.SendValue(true);
                    }


                    this.PrintRuntimeDebugMessage(traceMessage);


                    if (subscribe == true)
                    {
                        // This runs with the default runAsTask = true, so the handler does not
                        // block on the subscription pass.
                        this.SubscribeCOV4AllChannels(device_id, SubscriptionType.Subscribe, this._Property_SubscripeAllObjects);

                    }

                }
                else
                {
                    // Device is not listen in this driver's Bacnet network configuration (or the the bacnet network configuration needs to reloaded, so that the added device will be detected)
                    this.PrintRuntimeDebugMessage("ignoring unknown device", true);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("BacNetClient handler_OnIam() outer Exception: " + ex.Message);
                PrintRuntimeDebugMessage("handler_OnIam() outer Exception: " + ex.Message, false);
            }
        }

        #endregion


        private void UpdateDictionaries()
        {
            #region Update Settings dictionaries

            this._ObjectTypeIds.Clear();

            // Later duplicate keys overwrite earlier ones, so the last entry wins.
            foreach(SerializableBacNetObjectTypeIntKeyValuePair kvp in this._Property_ObjectTypes)
            {
                if(this._ObjectTypeIds.ContainsKey(kvp.Key) == false)
                {
                    this._ObjectTypeIds.Add(kvp.Key, kvp.Value);
                }
                else
                {
                    this._ObjectTypeIds[kvp.Key] = kvp.Value;
                }
            }

            this._Property_Channels.ObjectTypeIds = this._ObjectTypeIds;




            this._MultiStateRepresentations.Clear();

            foreach (SerializableIntStringListKeyValuePair kvp in this._Property_TextStrings)
            {
                if (this._MultiStateRepresentations.ContainsKey(kvp.Key) == false)
                {
                    this._MultiStateRepresentations.Add(kvp.Key, kvp.Value);
                }
                else
                {
                    this._MultiStateRepresentations[kvp.Key] = kvp.Value;
                }
            }

            this._Property_Channels.MultiStateRepresentations = this._MultiStateRepresentations;



            this._Units.Clear();

            foreach (SerializableStringLongKeyValuePair kvp in this._Property_Units)
            {
                // The unit table is keyed by the numeric id (the pair's value) and maps to its
                // text (the pair's key). Duplicate ids keep the last text.
                if (this._Units.ContainsKey(kvp.Value) == false)
                {
                    this._Units.Add(kvp.Value, kvp.Key);
                }
                else
                {
                    this._Units[kvp.Value] = kvp.Key;
                }
            }

            this._Property_Channels.Units = this._Units;

            #endregion
        }



        #region device polling

        void UpdateAllChannels(bool manualUpdateRequest)
        {
            // Poll each device.
            foreach (UInt32 deviceId in Devices.Keys)
            {

                PrintSpecialDebug(deviceId, $"UpdateAllChannels() {deviceId}");

                // If a stop was requested -> exit method. 
                if (_StopRequested == true) return;

                BacnetDevice device = Devices[deviceId];


                // Skip devices that are currently being polled
                if (device.IsCurrentlyPolled == false)
                {                    
                    PrintSpecialDebug(deviceId, $"UpdateAllChannels() - is not polled currently");


                    // Check if polling is requested.
                    if ((device.UpdateType == ValueUpdateTypes.Cyclic || device.UpdateType == ValueUpdateTypes.CyclicAndSubscribe) | manualUpdateRequest)
                    {
                        PrintSpecialDebug(deviceId, $"UpdateAllChannels() - is set up for polling");


                        bool poll = true;

                        
                        // Without the cyclic check, polling is the only way to notice a device
                        // coming back. The check runs at most about once a minute, depending on
                        // LastServerCheck.
                        if ((device.Online != true) && (_CyclicServerStateCheck == false))
                        {  

                            // in case the server has a cyclic connection check turned off - it is the responsibility of this method to check if the device has come back.
                            // however, it is not allowed to check too often 
                            if ((DateTime.Now - this.LastServerCheck).TotalSeconds > 60) // Check every minute!
                            {
                                // ok - it has been a while since the last check - we need to ask again to see if the device came back in the meantime                               
                                CheckConnection();
                            }

                        }
 
                        // Do not request polling if device is not connected.
                        poll = (device.Online != false);


                        if (device.Online == true)
                        { 
                            PrintSpecialDebug(deviceId, $"UpdateAllChannels() - is online");
                        }
                        else
                        { 
                            PrintSpecialDebug(deviceId, $"UpdateAllChannels() - is offline/unknown");
                        }


                        // With the cyclic state check off, every device set for polling is polled
                        // regardless of its online state. This overrides the result just above.
                        if (_CyclicServerStateCheck == false)
                        {
                            PrintSpecialDebug(deviceId, $"UpdateAllChannels() - ServerStateCheck is disabled - has to poll device");

                                poll = true;

                            
                        }



                        // Poll device.
                        if (poll == true)
                        {
                            PrintSpecialDebug(deviceId, $"UpdateAllChannels() -> PollDevice()");

                            // The flag is set before the poll starts, so the next cycle skips this
                            // device while a poll task is still running. The flag is expected to
                            // be cleared by PollDevice.
                            device.IsCurrentlyPolled = true;


                            if (_Property_SequentialDevicePolling == true)
                            {
                                PollDevice(deviceId, manualUpdateRequest);
                            }
                            else
                            {
                                var t1 = new Task(() => PollDevice(deviceId, manualUpdateRequest));
                                t1.Start();
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }



}
