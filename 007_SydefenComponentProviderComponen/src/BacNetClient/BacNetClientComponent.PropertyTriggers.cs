/*
 * Applies lifecycle events and named property changes to a BACnet client component. TurnOn copies
 * the driver on/off property into the activation flag; TurnOff and Dispose copy the channel list
 * and, while the driver is active, run CleanUp on that copy in a background task. TriggerValue
 * gives the base class first refusal, then sends each unhandled name to a Trigger method that
 * converts the value, stores it in a _Property_ field and often repeats it into the channel list's
 * communication settings, returning false with the exception message when that fails. A Channels
 * change rebuilds shared properties, the device list, the channel maps and a fresh settings
 * object, in that order. Two shared property handlers set debug flags and request a manual read.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.FilePath;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    public partial class BacNetClientComponent : SydefenComponent
    {
        #region overrides

        /// <summary>
        /// The channel list is cloned before base.Dispose runs, so the background CleanUp works on
        /// its own copy and not on the live list while disposal goes on. When _Property_Channels is
        /// null, CleanUp receives null.
        /// </summary>
        public override void Dispose()
        {
            BacNetClientChannelList lst = null;
            if (null != this._Property_Channels)
            {
                lst = (BacNetClientChannelList)this._Property_Channels.Clone();
            }

            // CleanUp is only scheduled while the driver is active; with the driver switched off,
            // disposal goes straight to base.Dispose.
            if (_DriverActivated)
            {
                // The task is started and not awaited, so base.Dispose can run before or while
                // CleanUp executes.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    CleanUp(lst);
                });
            }

            base.Dispose();
        }

        public override void TurnOn()
        {
            // The base class is turned on first; only then does the activation flag take the
            // driver property's value, so a component whose driver property is false stays
            // inactive after TurnOn.
            base.TurnOn();
            // This flag decides whether TurnOff and Dispose schedule CleanUp and whether
            // SPHandler_PerformManualUpdate accepts a request.
            _DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Same snapshot pattern as Dispose: a copy of the channel list is handed to a
            // background CleanUp, and a null list passes through as null.
            BacNetClientChannelList lst = null;

            if (null != this._Property_Channels)
            {
                lst = (BacNetClientChannelList)this._Property_Channels.Clone();
            }

            if (_DriverActivated)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    CleanUp(lst);
                });
            }

            // The activation flag is left as it is, so a second TurnOff without a TurnOn in
            // between schedules CleanUp again.
            base.TurnOff();
        }

        /// <summary>
        /// Returns true when the base class or one of the Trigger methods here handled the name.
        /// The names are matched exactly and are case-sensitive; a name with no case leaves
        /// bHandled false and errorMessage as the base call left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bHandled = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            // The switch only runs when the base class did not handle the name, so the base class
            // takes precedence over any matching name here.
            if (!bHandled)
            {
                switch (sInternalPropertyName)
                {
                    // A Channels change does more than store a value: shared properties, devices,
                    // channel maps and settings are all rebuilt.
                    case "Channels":
                        {
                            bHandled = TriggerChannelsChanged(value, ref errorMessage);
                            break;
                        }

                    case "StopAfterXSucessiveErrors":
                        {
                            bHandled = TriggerStopAfterXSucessiveErrors(value, ref errorMessage);
                            break;
                        }

                    case "WhoIsInterval":
                        {
                            bHandled = TriggerWhoIsInterval(value, ref errorMessage);
                            break;
                        }

                    case "UseBooleanForBinaryObjects":
                        {
                            bHandled = TriggerUseBooleanForBinaryObjects(value, ref errorMessage);
                            break;
                        }

                    case "SequentialDevicePolling":
                        {
                            bHandled = TriggerSequentialDevicePolling(value, ref errorMessage);
                            break;
                        }

                    // Takes a whole settings object and copies every member of it into the
                    // separate fields that the single-value cases below set one at a time.
                    case "CommunicationSettings":
                        {
                            bHandled = TriggerCommunicationSettings(value, ref errorMessage);
                            break;
                        }

                    case "TcpInterfaceFriendlyName":
                        {
                            bHandled = TriggerTcpInterfaceFriendlyName(value, ref errorMessage);
                            break;
                        }

                    case "SecureConfiguration":
                        {
                            bHandled = TriggerSecureConfiguration(value, ref errorMessage);
                            break;
                        }

                    case "CommunicationType":
                        {
                            bHandled = TriggerCommunicationType(value, ref errorMessage);
                            break;
                        }

                    case "Devices":
                        {
                            bHandled = TriggerDevices(value, ref errorMessage);
                            break;
                        }

                    case "PropertyObjectTypes":
                        {
                            bHandled = TriggerObjectTypes(value, ref errorMessage);
                            break;
                        }

                    case "PropertyUnits":
                        {
                            bHandled = TriggerUnits(value, ref errorMessage);
                            break;
                        }

                    case "PropertyTextStrings":
                        {
                            bHandled = TriggerTextStrings(value, ref errorMessage);
                            break;
                        }
                    case "ConfirmedNotifications":
                        {
                            bHandled = TriggerConfirmedNotifications(value, ref errorMessage);
                            break;
                        }

                    case "MaxPayload":
                        {

                            bHandled = TriggerMaxPayload(value, ref errorMessage);
                            break;
                        }
                    case "ProposedWindowSize":
                        {
                            bHandled = TriggerProposedWindowSize(value, ref errorMessage);
                            break;
                        }
                    case "DontFragment":
                        {
                            bHandled = TriggerDontFragment(value, ref errorMessage);
                            break;
                        }
                    case "IpV6":
                        {
                            bHandled = TriggerIpV6(value, ref errorMessage);
                            break;
                        }

                    case "PropertyDriverOnOff":
                        {
                            bHandled = TriggerDriverOnOff(value, ref errorMessage);
                            break;
                        }
                    case "PropertyCyclicConnectionCheck":
                        {
                            bHandled = TriggerCyclicConnectionCheck(value, ref errorMessage);
                            break;
                        }

                    case "PropertyIPAddress":
                        {
                            bHandled = TriggerIPAddress(value, ref errorMessage);
                            break;
                        }
                    case "PropertyPort":
                        {
                            bHandled = TriggerPort(value, ref errorMessage);
                            break;
                        }
                    case "PropertyDirectedBroadcast":
                        {
                            bHandled = TriggerDirectedBroadcasts(value, ref errorMessage);
                            break;
                        }
                    case "PropertyExclusivePort":
                        {
                            bHandled = TriggerExclusivePort(value, ref errorMessage);
                            break;
                        }
                    // This name is handled by TriggerSubscriptionInterval, which stores the value
                    // in _Property_ResubscriptionIntervall.
                    case "ResubscriptionInterval":
                        {
                            bHandled = TriggerSubscriptionInterval(value, ref errorMessage);
                            break;
                        }
                    case "PropertyPriority":
                        {
                            bHandled = TriggerPriority(value, ref errorMessage);
                            break;
                        }
                    // This name is handled by TriggerMaxResponseSegments, which writes
                    // _Property_MaxSegments.
                    case "PropertyMaxResponseSegments":
                        {
                            bHandled = TriggerMaxResponseSegments(value, ref errorMessage);
                            break;
                        }

                    case "Timeout":
                        {
                            bHandled = TriggerTimeout(value, ref errorMessage);
                            break;
                        }
                    case "Retries":
                        {
                            bHandled = TriggerRetries(value, ref errorMessage);
                            break;
                        }
                    case "DeviceId":
                        {
                            bHandled = TriggerDeviceId(value, ref errorMessage);
                            break;
                        }

                    case "SubscripeAllObjects":
                        {
                            bHandled = TriggerSubscripeAllObjects(value, ref errorMessage);
                            break;
                        }
                    case "ExpectingReply":
                        {
                            bHandled = TriggerExpectingReply(value, ref errorMessage);
                            break;
                        }
                }
            }

            // False here means either that no handler matched or that a handler caught an
            // exception and placed its message in errorMessage.
            return bHandled;
        }

        /// <summary>
        /// The (bool) cast is an unbox, so only a boxed bool is accepted. A string such as "true"
        /// throws InvalidCastException, null throws NullReferenceException, and in both cases the
        /// field keeps its old value and the method returns false.
        /// </summary>
        private bool TriggerSubscripeAllObjects(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_SubscripeAllObjects = (bool)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// The new value is stored in the field and then repeated into the channel list's settings.
        /// If that second step throws, the field already holds the new value even though the method
        /// returns false.
        /// </summary>
        private bool TriggerCommunicationType(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_CommunicationType = (Sydefen.Definitions.BacNet.CommunicationType)Value;
                this._Property_Channels.BacNetCommunicationSettings.CommunicationType = this._Property_CommunicationType;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Only the component field is set; this value is not repeated into the channel list's
        /// settings.
        /// </summary>
        private bool TriggerSequentialDevicePolling(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_SequentialDevicePolling = (bool)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
 
        /// <summary>
        /// Unboxing to int accepts only a boxed Int32; a boxed long or short with the same number
        /// throws and is reported through ErrorMessage.
        /// </summary>
        private bool TriggerStopAfterXSucessiveErrors(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_StopAfterXSucessiveErrors = (int)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Stored only on the component; the channel list's settings are not touched.
        /// </summary>
        private bool TriggerWhoIsInterval(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._PropertyWhoIsInterval = (int)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Stored only on the component; nothing is passed on to the channel list.
        /// </summary>
        private bool TriggerUseBooleanForBinaryObjects(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_UseBooleanForBinaryObjects = (bool)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Takes apart a complete settings object into the individual fields. This keeps
        /// TriggerChannelsChanged, which builds a new settings object from those fields, consistent
        /// with the last settings received.
        /// </summary>
        private bool TriggerCommunicationSettings(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                // A value that is not a BacNetCommunicationSettings throws here, before any field
                // is changed.
                this._Property_CommunicationSettings =(BacNetCommunicationSettings) Value;

                // The int is narrowed to byte before it becomes the enum, so only its low eight
                // bits are kept; for example 256 becomes 0 in the default unchecked context.
                this._Property_MaxSegments = (BacnetMaxSegments)(byte)this._Property_CommunicationSettings.BacnetMaxSegments;
                this._Property_CommunicationType= this._Property_CommunicationSettings.CommunicationType;
                this._Property_DirectedBroadcasts= this._Property_CommunicationSettings.DirectedBroadCasts;
                this._Property_IPAddress= this._Property_CommunicationSettings.IPAddress;
                this._Property_Port = this._Property_CommunicationSettings.Port;
                this._Property_SecureConfiguration= this._Property_CommunicationSettings.SecureConnectionConfig;
                this._Property_TcpInterfaceFriendlyName= this._Property_CommunicationSettings.TcpInterfaceFriendlyName;

                this._Property_DontFragment = this._Property_CommunicationSettings.DontFragment;
                this._Property_ExclusivePort= this._Property_CommunicationSettings.ExclusivePort;
                this._Property_MaxPayload= this._Property_CommunicationSettings.MaxPayload;
                this._Property_Timeout= this._Property_CommunicationSettings.Timeout;
                this._Property_ProposedWindowSize= this._Property_CommunicationSettings.ProposedWindowSize;
                this._Property_Retries= this._Property_CommunicationSettings.Retries;

                // The channel list receives the same settings value that was just taken apart, so
                // both sides agree after this call.
                this._Property_Channels.BacNetCommunicationSettings = this._Property_CommunicationSettings;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// A null value passes the string cast and is stored and repeated as null; a value of any
        /// other type throws.
        /// </summary>
        private bool TriggerTcpInterfaceFriendlyName(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_TcpInterfaceFriendlyName = (string)Value;
                this._Property_Channels.BacNetCommunicationSettings.TcpInterfaceFriendlyName = this._Property_TcpInterfaceFriendlyName;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// The unbox needs a boxed SecureConnectionConfig; the value is then repeated into the
        /// channel list's settings.
        /// </summary>
        private bool TriggerSecureConfiguration(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_SecureConfiguration = (Sydefen.Definitions.BacNet.SecureConnectionConfig)Value;
                this._Property_Channels.BacNetCommunicationSettings.SecureConnectionConfig= this._Property_SecureConfiguration;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// Only the component field is set; the channel settings have no counterpart here.
        /// </summary>
        private bool TriggerExpectingReply(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_ExpectingReply = (bool)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Needs a boxed Int32. The value is kept on the component only and is not copied into the
        /// channel settings.
        /// </summary>
        private bool TriggerDeviceId(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_DeviceId = (int)Value;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Stored and then repeated into the channel settings, so the value shows up in both
        /// places.
        /// </summary>
        private bool TriggerRetries(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_Retries= (int)Value;
                this._Property_Channels.BacNetCommunicationSettings.Retries = this._Property_Retries;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Same pattern as Retries: needs a boxed Int32, then the value is repeated into the
        /// channel settings.
        /// </summary>
        private bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_Timeout = (int)Value;
                this._Property_Channels.BacNetCommunicationSettings.Timeout = this._Property_Timeout;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Unboxing to the enum succeeds only for a boxed value of that enum or of its exact
        /// underlying type. The settings keep it widened to Int32, and TriggerCommunicationSettings
        /// turns it back by way of byte.
        /// </summary>
        private bool TriggerMaxResponseSegments(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_MaxSegments = (BacnetMaxSegments)(Value);
                this._Property_Channels.BacNetCommunicationSettings.BacnetMaxSegments = (Int32)this._Property_MaxSegments;
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// Convert.ToInt32 is more lenient than the unboxing casts: it accepts numeric strings and
        /// other numeric types, returns 0 for null and rounds fractions to even, so 2.5 becomes 2.
        /// Text that is not a number throws FormatException.
        /// </summary>
        private bool TriggerPriority(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_Priority= Convert.ToInt32(Value);
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// After the text list is stored, UpdateDictionaries runs. Unlike units and object types,
        /// no result is passed on to the channel list here.
        /// </summary>
        private bool TriggerTextStrings(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_TextStrings = (SerializableIntStringListKeyValuePairList)Value;
                UpdateDictionaries();
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// _Units is read only after UpdateDictionaries has run, so the channel list receives
        /// whatever that call left in the field. Swapping these two lines would pass on the earlier
        /// dictionary.
        /// </summary>
        private bool TriggerUnits(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_Units = (SerializableStringLongKeyValuePairList)Value;
                UpdateDictionaries();
                this._Property_Channels.Units = _Units;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Same order as TriggerUnits: store the list, run UpdateDictionaries, then hand
        /// _ObjectTypeIds to the channel list.
        /// </summary>
        private bool TriggerObjectTypes(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_ObjectTypes = (SerializableBacNetObjectTypeIntKeyValuePairList)Value;
                 UpdateDictionaries();
                this._Property_Channels.ObjectTypeIds = _ObjectTypeIds;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Replaces the device list and rebuilds the channel maps.
        /// MapChannelSettingsToDeviceConfigList is not called here; it runs on the next Channels
        /// change and keeps this list's per-device settings, matched by DeviceID.
        /// </summary>
        private bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_Devices = (BacNetClientDeviceList)Value;

                FillChannelMaps();

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// The incoming list is never assigned to _Property_Channels. Only DiscoverTimeoutS is
        /// copied directly; the rest of the new list reaches the trimmer along with the current
        /// list.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                BacNetClientChannelList newChannelList = (BacNetClientChannelList)Value;
                this._Property_Channels.DiscoverTimeoutS= newChannelList.DiscoverTimeoutS;
                // The return value comes from the trimmer step. SetDynamicSharedProperties catches
                // its own exceptions, so a false result here does not stop the steps that follow.
                bHandled = SetDynamicSharedProperties(newChannelList);

                // Runs after the trimmer call and reads _Property_Channels, so devices are derived
                // from the channel list as it stands after that call.
                MapChannelSettingsToDeviceConfigList();
                // The channel maps are refilled after the device list has been rebuilt, so they
                // are built from the new devices.
                FillChannelMaps();

                // The current lookup dictionaries are handed to the channel list again after it
                // has been changed.
                this._Property_Channels.ObjectTypeIds = this._ObjectTypeIds;
                this._Property_Channels.MultiStateRepresentations = this._MultiStateRepresentations;
                this._Property_Channels.Units = this._Units;
                // A new settings object is built from the individual fields and replaces the
                // previous one. ProposedWindowSize is narrowed to byte, so a field value of 300
                // becomes 44 here.
                this._Property_Channels.BacNetCommunicationSettings = new BacNetCommunicationSettings
                {
                    BacnetMaxSegments = (Int32)this._Property_MaxSegments,
                    CommunicationType = this._Property_CommunicationType,
                    DirectedBroadCasts = this._Property_DirectedBroadcasts,
                    IPAddress = this._Property_IPAddress,
                    Port = this._Property_Port,
                    SecureConnectionConfig = this._Property_SecureConfiguration,
                    TcpInterfaceFriendlyName = this._Property_TcpInterfaceFriendlyName,

                    DontFragment = this._Property_DontFragment,
                    ExclusivePort= this._Property_ExclusivePort,
                    MaxPayload= this._Property_MaxPayload,
                    Timeout= this._Property_Timeout,
                    ProposedWindowSize= (byte)this._Property_ProposedWindowSize,
                    Retries= this._Property_Retries,
                };


            }
            catch (Exception ex)
            {
                // If a later step throws, bHandled keeps the value returned by the trimmer step,
                // so the result can be true while ErrorMessage holds the failure.
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Rebuilds the device list with one device per distinct DeviceID found in the channels.
        /// Settings from the old device list are kept for each DeviceID that still has channels.
        /// Devices without any channel drop out, and IDs are numbered again from 1.
        /// </summary>
        private void MapChannelSettingsToDeviceConfigList()
        {
            // These five lookups save the old per-device settings before the device list is
            // cleared below.
            var UpdateTypesByDevice = new Dictionary<uint, ValueUpdateTypes>();
            var PollingIntervallsByDevice = new Dictionary<uint, UInt16>();
            var PriorityByDevice = new Dictionary<uint, int>();
            var DeviceObjectStatusByDevice = new Dictionary<uint, bool>();
            var ResubscribeOnIamByDevice = new Dictionary<uint, bool>();

            foreach (BacNetClientDevice dmi in this._Property_Devices.Values)
            {
                // When the old list holds a DeviceID more than once, the first entry wins and
                // later duplicates are ignored.
                if (!UpdateTypesByDevice.ContainsKey(dmi.DeviceID))
                {
                    UpdateTypesByDevice.Add(dmi.DeviceID, dmi.ValueReadUpdateType);
                    PollingIntervallsByDevice.Add(dmi.DeviceID, dmi.PollingIntervalSeconds);
                    PriorityByDevice.Add(dmi.DeviceID, dmi.Priority);
                    DeviceObjectStatusByDevice.Add(dmi.DeviceID, dmi.ReadDeviceObjectAsStatusIndicator);
                    ResubscribeOnIamByDevice.Add(dmi.DeviceID, dmi.ResubscribeOnIam);
                }
            }

            // Clearing is safe only at this point, because every setting that should survive has
            // been copied into the lookups above.
            this._Property_Devices.Clear();

            var knownDeviceIDs = new List<UInt32>();
            int i = 1;
            foreach (BacNetClientChannel bmi in this._Property_Channels.Values)
            {
                // Only the first channel seen for a DeviceID creates a device. Any defaults taken
                // from a channel come from that first one, and later channels of the same device
                // have no effect.
                if (!knownDeviceIDs.Contains(bmi.DeviceID))
                {
                    knownDeviceIDs.Add(bmi.DeviceID);
                    var d = new BacNetClientDevice();
                    // IDs follow channel order: channels on devices 5, 5, 9 give device 5 the ID 1
                    // and device 9 the ID 2.
                    d.ID = i++;
                    d.DeviceID = bmi.DeviceID;

                    // For a device that did not exist before, the update type comes from its first
                    // channel.
                    if (UpdateTypesByDevice.ContainsKey(bmi.DeviceID))
                    {
                        d.ValueReadUpdateType = UpdateTypesByDevice[bmi.DeviceID];
                    }
                    else
                    {
                        d.ValueReadUpdateType = bmi.ValueReadUpdateType;
                    }

                    // An old value always wins. For a new device, a channel interval above zero is
                    // used, and anything else falls back to 60; for example, a channel interval of
                    // 0 gives 60 seconds.
                    if (PollingIntervallsByDevice.ContainsKey(bmi.DeviceID))
                    {
                        d.PollingIntervalSeconds = PollingIntervallsByDevice[bmi.DeviceID];
                    }
                    else if (bmi.PollingIntervalSeconds > 0)
                    {
                        d.PollingIntervalSeconds = bmi.PollingIntervalSeconds;
                    }
                    else
                    {
                        d.PollingIntervalSeconds = 60;
                    }

                    // An old priority always wins. For a new device, a channel priority of -1
                    // becomes 0, while 0 and above are copied unchanged.
                    if (PriorityByDevice.ContainsKey(bmi.DeviceID))
                    {
                        d.Priority = PriorityByDevice[bmi.DeviceID];
                    }
                    else if (bmi.Priority >= 0)
                    {
                        d.Priority = bmi.Priority;
                    }
                    else
                    {
                        d.Priority = 0;
                    }

                    // These two flags have no channel fallback; a new device keeps whatever a
                    // freshly constructed BacNetClientDevice holds.
                    if(DeviceObjectStatusByDevice.ContainsKey(bmi.DeviceID))
                    {
                        d.ReadDeviceObjectAsStatusIndicator = DeviceObjectStatusByDevice[bmi.DeviceID];
                    }

                    if (ResubscribeOnIamByDevice.ContainsKey(bmi.DeviceID))
                    {
                        d.ResubscribeOnIam = ResubscribeOnIamByDevice[bmi.DeviceID];
                    }

                    // The device is added through AddCandidate.
                    this._Property_Devices.AddCandidate(d);
                }
            }
        }

        /// <summary>
        /// The property name differs from the field it sets, which is
        /// _Property_CyclicServerStateCheck.
        /// </summary>
        private bool TriggerCyclicConnectionCheck(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_CyclicServerStateCheck = (bool)Value;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// Needs a boxed bool and is stored on the component only.
        /// </summary>
        private bool TriggerConfirmedNotifications(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_ConfirmedNotifications = (bool)Value;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }


        /// <summary>
        /// Needs a boxed Int32; the value is then repeated into the channel settings.
        /// </summary>
        private bool TriggerMaxPayload(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_MaxPayload= (int)Value;
                this._Property_Channels.BacNetCommunicationSettings.MaxPayload = this._Property_MaxPayload;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// The field keeps the full int, but the settings receive it narrowed to byte, so 300 is
        /// stored as 300 here and as 44 in the channel settings.
        /// </summary>
        private bool TriggerProposedWindowSize(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_ProposedWindowSize = (int)Value;
                this._Property_Channels.BacNetCommunicationSettings.ProposedWindowSize = (byte)this._Property_ProposedWindowSize;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// Needs a boxed bool; the value is then repeated into the channel settings.
        /// </summary>
        private bool TriggerDontFragment(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_DontFragment = (bool)Value;
                this._Property_Channels.BacNetCommunicationSettings.DontFragment = this._Property_DontFragment;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// Stored only on the component. Neither this method nor the settings objects built in this
        /// partial class carry an IPv6 member.
        /// </summary>
        private bool TriggerIpV6(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_IpV6 = (bool)Value;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Sets the activation flag at once, without waiting for TurnOn. This affects whether a
        /// later TurnOff or Dispose runs CleanUp and whether manual reads are accepted.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_DriverOnOff = (bool)Value;
                this._DriverActivated = Convert.ToBoolean(this._Property_DriverOnOff);

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// The string cast lets null through, so a null address is stored and repeated as null.
        /// </summary>
        private bool TriggerIPAddress(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_IPAddress = (string)Value;
                this._Property_Channels.BacNetCommunicationSettings.IPAddress = this._Property_IPAddress;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Convert.ToInt32 accepts numeric strings and other numeric types; null gives 0.
        /// </summary>
        private bool TriggerSubscriptionInterval(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_ResubscriptionIntervall = Convert.ToInt32(Value);
                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Convert.ToInt32 lets a string port be used, so "47808" becomes 47808 before it is
        /// repeated into the channel settings.
        /// </summary>
        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_Port = Convert.ToInt32(Value);
                this._Property_Channels.BacNetCommunicationSettings.Port = this._Property_Port;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }
        /// <summary>
        /// Convert.ToBoolean accepts "true" or "False" in any letter case and any nonzero number as
        /// true; null gives false, while other strings throw FormatException.
        /// </summary>
        private bool TriggerDirectedBroadcasts(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_DirectedBroadcasts = Convert.ToBoolean(Value);
                this._Property_Channels.BacNetCommunicationSettings.DirectedBroadCasts = this._Property_DirectedBroadcasts;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Uses the same Convert.ToBoolean rules as directed broadcasts, then repeats the value
        /// into the channel settings.
        /// </summary>
        private bool TriggerExclusivePort(object Value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                this._Property_ExclusivePort = Convert.ToBoolean(Value);
                this._Property_Channels.BacNetCommunicationSettings.ExclusivePort = this._Property_ExclusivePort;

                bHandled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bHandled;
        }

        /// <summary>
        /// Hands the component ID, the base shared properties, fourteen value handlers, the new and
        /// current channel lists and the communication facade to the trimmer. Returns false only
        /// when the trimmer throws; the method has no error-message parameter, so the caller's
        /// errorMessage is not filled in that case.
        /// </summary>
        private bool SetDynamicSharedProperties(BacNetClientChannelList newList)
        {
            bool bHandled = true;
            try
            {
                // Each delegate is the handler called when the communication framework delivers a
                // value for that kind of shared property.
                BacNetClientChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, base.SharedProperties, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DatetimeTimeReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DatetimeDateReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DatetimeReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ValueChannelReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CalendarEditor), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ScheduleDefaultValue), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ScheduleStartDate), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ScheduleEndDate), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_Relinquish), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_RelinquishDevice), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FileContentReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FilePositionReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FileReadTriggerReceived), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_TrendLogClear), newList, this._Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                // The exception is only logged, and the caller continues its rebuild steps
                // whatever this returns.
                SimpleTrace.Error(ex.ToString());
                bHandled = false;
            }

            return bHandled;
        }

        #endregion

        #region shared properties

        /// <summary>
        /// Shared Property Handler for System Debug mode verbose
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A boolean sets plain verbosity and always clears the very-verbose flag. A value that
            // is neither boolean nor numeric leaves both flags as they were.
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _DebugVerbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    _DebugVeryVerbose = false;
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    // A nullable result that is null, or any number other than 1 or 2 (for example
                    // 0 or 3), falls to the default case, which switches both flags off.
                    int? iDebugMode = SydefenValueConverter.ConvertToInt32(value);
                    switch (iDebugMode)
                    {
                        case 1:
                            {
                                _DebugVerbose = true;
                                _DebugVeryVerbose = false;
                                break;
                            }
                        case 2:
                            {
                                _DebugVerbose = true;
                                _DebugVeryVerbose = true;
                                break;
                            }
                        default:
                            {
                                _DebugVerbose = false;
                                _DebugVeryVerbose = false;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_PerformManualUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Requests are dropped while the driver is inactive, so they do not queue up for a
            // later activation.
            if(!_DriverActivated) 
            {
                return;
            }

            try
            {
                // The received value is ignored: any value, even false, raises the flag. This
                // handler performs no read itself.
                _ManualChannelReadRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion
    }
}
