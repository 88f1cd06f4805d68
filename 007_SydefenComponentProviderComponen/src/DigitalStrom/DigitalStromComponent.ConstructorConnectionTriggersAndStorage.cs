/*
 * Holds the DigitalStrom component's constructor, its property trigger handlers, the sync of
 * dynamic shared properties, the lookup tables built from the channel list, saving and loading of
 * per-device scene values, configuration database access, and the fields that the rest of the
 * class shares. Each trigger casts the incoming object, stores it in a _Property_ field and, for
 * connection settings, copies it into the ServerData of the channel, action and user-defined-state
 * lists. The SetDynamicSharedProperties methods pass a new list to a trimmer class while holding
 * lockOutputList. FillChannelMap rebuilds the name, zone, group and meter lookups from
 * _Property_Channels. Scene values are stored as text under the runtime key "DeviceSceneValues",
 * and ConnectToRTConfigDataStore must run before ConfigValuesLoad or LoadApplicationToken, because
 * the load path uses _RTConfigValues without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows.Forms.VisualStyles;
using Newtonsoft.Json;
using NLua;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : Sydefen.Component.Definitions.SydefenComponent, Sydefen.Component.Definitions.IDataConfigAccess
    {
        #region Constructor

        /// <summary>
        /// Leaves all setup to the base component; every collection below is created by its field
        /// initializer, so an instance is usable as soon as it is built.
        /// </summary>
        public DigitalStromComponent()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Maps numeric group ids to readable group names; an id that is not a key here has no
        /// entry, so lookups should use ContainsKey or TryGetValue.
        /// </summary>
        Dictionary<int, string> DefinedGroups = new Dictionary<int, string>()
        {
            { 0, "broadcast" },
            { 1, "light" },
            { 2, "shading" },
            { 3, "heating" },
            { 4, "audio" },
            { 5, "video" },
            { 8, "joker" },
            { 9, "cooling" },
            { 10, "ventilation" },
            { 11, "window" },
            { 12, "recirculation" },
            { 48, "controltemperature" },
            { 16, "Lights"}
        };
        /// <summary>
        /// Keeps a two-step scene history for one target, enough for a single undo: after Add(5)
        /// and then Add(7), Current is 7 and Last is 5.
        /// </summary>
        private class SceneHistory
        {
            //null -> initial state
            public int? Current = null;
            /// <summary>
            /// A fresh history has Current and Last both null, so an undo right after the first Add
            /// finds Last null and is refused.
            /// </summary>
            public int? Last = null; // null also means an undo is not possible
            /// <summary>
            /// Shifts Current into Last before storing the new scene; adding null clears Current
            /// and keeps the previous scene as Last.
            /// </summary>
            public void Add(int? newScene)
            {
                Last = Current;
                Current = newScene;
            }
        }

        /// <summary>
        /// Holds one stored scene output for a device: the output value, an optional slat angle and
        /// the dontCare flag.
        /// </summary>
        private class SceneValue
        {
            /// <summary>
            /// Unsigned 16-bit output value, so the valid range is 0 to 65535.
            /// </summary>
            public ushort value;
            /// <summary>
            /// -1 means no angle was given; the string form below never carries an angle, so
            /// reloaded values always come back with -1.
            /// </summary>
            public short angle = -1;
            public bool dontCare;

            /// <summary>
            /// Sets all three fields directly, for scene values read from a live device.
            /// </summary>
            public SceneValue( ushort val, short angle, bool dontcare)
            {
                this.value = val;
                this.angle = angle;
                this.dontCare = dontcare;
            }

            //Konstruktor zum Stringkompatiblen Parsen
            public SceneValue(string seperatedString, char seperator)
            {
                // Expects exactly "value<sep>dontCare", for example "128:False" with ':' as the
                // separator.
                string[] parts = seperatedString.Split(seperator);
                // Any other number of parts leaves value 0, dontCare false and angle -1, so a
                // malformed entry still yields an object rather than throwing.
                if (parts.Length == 2)
                {
                    // A failed parse sets the out value to 0 and the out flag to false, so
                    // "abc:yes" becomes value 0 with dontCare false.
                    ushort.TryParse(parts[0], out value);
                    bool.TryParse(parts[1], out dontCare);
                }
            }
            /// <summary>
            /// Writes the inverse of the string constructor; the angle is left out, so it is lost
            /// when a value goes through this format.
            /// </summary>
            public string GetSeperatedString( char seperator )
            {
                // Example: value 128, dontCare false and separator ':' give "128:False", which
                // bool.TryParse reads back because it ignores case.
                return value.ToString() + seperator + dontCare.ToString();
            }
        }

        #region Methods
        #region Helper

        /// <summary>
        /// Registers a shared property only when no property with that internal name exists yet, so
        /// calling it again with the same name is a no-op. Any exception from lookup or
        /// registration is caught and ignored, so the caller gets no sign of failure.
        /// </summary>
        private void AddSp(Sydefen.Component.Definitions.Communication.GetComponentIDDelegate delcompid, string sInternalSPName, System.Type tpSending, System.Type[] tpReceiving, Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate recv, Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate reqv = null, bool bIsStatic = true, bool RestoreNetValue = false)
        {
            try
            {
                // Lookup by internal name is what makes the method idempotent; the remaining
                // arguments are passed through unchanged to AddSharedProperty.
                Sydefen.Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(sInternalSPName);
                if (sp == null)
                {
                    SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpSending, tpReceiving, recv, reqv, bIsStatic, RestoreNetValue);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the shared property with this internal name if one is registered; an unknown
        /// name, or an exception during removal, is silently ignored.
        /// </summary>
        private void RemoveSp(string spName)
        {
            try
            {
                Sydefen.Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    SharedProperties.RemoveSharedProperty(sp);
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
        #region Properties - Triggered ValuesUpdate

        /// <summary>
        /// Every Trigger method follows the same pattern: cast the value, store it and return true;
        /// on a failed cast the exception is traced, its message goes to ErrorMessage, false is
        /// returned and the field keeps its old value.
        /// </summary>
        public bool TriggerConvertSensorValues(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                // A direct unboxing cast, so only a boxed bool is accepted; a string such as
                // "true" raises InvalidCastException and ends in the catch.
                _Property_ConvertSensorValues = (bool)Value;
                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Sets the readout interval used for the property tree; the unboxing cast accepts only a
        /// boxed int, so a boxed long or string fails and returns false.
        /// </summary>
        public bool TriggerPropertyTreeSensorValuesUpdateIntervall(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_PropertyTreeReadoutInterval = (int)Value;
                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Sets the readout interval for physical sensor values, with the same boxed-int
        /// requirement as the other interval triggers.
        /// </summary>
        public bool TriggerPhysicalSensorValuesUpdateIntervall(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_PhysicalSensorReadoutInterval = (int)Value;
                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Sets the readout interval for physical meter values; a failed cast leaves the previous
        /// interval in place.
        /// </summary>
        public bool TriggerPhysicalMeterValuesUpdateIntervall(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_PhysicalMeterReadoutInterval = (int)Value;
                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Stores the parallel processing flag; like the sensor conversion trigger, it needs a
        /// boxed bool exactly.
        /// </summary>
        public bool TriggerParallelProcessing(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_ParallelProcessing = (bool)Value;
                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Sets the connection timeout and pushes it into all three request lists, so channels,
        /// actions and user-defined states use the same value.
        /// </summary>
        public bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                // The field is set before the value is copied on; if one of the lists is null, the
                // field keeps the new value, the later lists keep the old one, and the method
                // returns false.
                _Property_Timeout = (int)Value;

                // Copying the value here means the lists do not read _Property_Timeout themselves;
                // changing the field elsewhere without these copies would leave them out of step.
                _Property_Channels.ServerData.Connection.Timeout = _Property_Timeout;
                _Property_Actions.ServerData.Connection.Timeout = _Property_Timeout;
                _Property_UserDefinedStates.ServerData.Connection.Timeout = _Property_Timeout;

                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Sets the server port and copies it into all three lists' connection data, in the same
        /// order and with the same partial-update behaviour on failure as TriggerTimeout.
        /// </summary>
        public bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_Port = (int)Value;

                _Property_Channels.ServerData.Connection.Port = _Property_Port;
                _Property_Actions.ServerData.Connection.Port = _Property_Port;
                _Property_UserDefinedStates.ServerData.Connection.Port = _Property_Port;

                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Stores the login user name and copies it into the ServerData of all three lists; a null
        /// Value casts to a null string and is accepted.
        /// </summary>
        public bool TriggerUser(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_User = (string)Value;

                _Property_Channels.ServerData.User = _Property_User;
                _Property_Actions.ServerData.User = _Property_User;
                _Property_UserDefinedStates.ServerData.User = _Property_User;

                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Convert.ToBoolean is more lenient than the unboxing casts in the other bool triggers: it
        /// accepts "True" or "false" strings and numbers, where any non-zero number gives true.
        /// </summary>
        public bool TriggerReflectStateOnBidirectionalDatapoints(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                // A string other than true or false raises FormatException, and null gives false,
                // so a null Value succeeds and switches the option off.
                _Property_ReflectStateOnBidirectionalDatapoints = Convert.ToBoolean(Value);
                retValue = true;
            }
            catch(Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Stores the password and copies it into the three lists' ServerData, just as TriggerUser
        /// does for the user name.
        /// </summary>
        public bool TriggerPassword(object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                _Property_Password = (string)Value;

                _Property_Channels.ServerData.Password = _Property_Password;
                _Property_Actions.ServerData.Password = _Property_Password;
                _Property_UserDefinedStates.ServerData.Password = _Property_Password;

                retValue = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return retValue;
        }

        #endregion

        #region Processing - Shared Properties
        /// <summary>
        /// Passes a freshly read state list to the states trimmer, which works on the registered
        /// shared properties, the new list and the current _Property_States. Returns false only
        /// when the trimmer throws.
        /// </summary>
        private bool SetDynamicSharedPropertiesStates(Sydefen.Definitions.DigitalStrom.DigitalStromStateList newList)
        {
            bool returnValue = true;
            try
            {
                // All four SetDynamicSharedProperties methods take lockOutputList, so only one
                // trimmer changes SharedProperties at a time.
                lock (lockOutputList)
                {
                    // The states value handler is passed as a method group, so shared properties
                    // created by the trimmer call back into this instance when values arrive.
                    DigitalStromStatesSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SPHandler_StatesValue, this.SharedProperties, newList, this._Property_States, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);                    
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Handles user-defined states like the method above, with the user-defined state value
        /// handler and _Property_UserDefinedStates.
        /// </summary>
        private bool SetDynamicSharedPropertiesUserDefinedStates(Sydefen.Definitions.DigitalStrom.DigitalStromUserDefinedStateList newList)
        {
            bool returnValue = true;
            try
            {
                lock (lockOutputList)
                {
                    DigitalStromUserDefinedStatesSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SPHandler_UserDefinedStatesValue, this.SharedProperties, newList, this._Property_UserDefinedStates, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Trims action shared properties against the new action list; note that this trimmer takes
        /// SharedProperties before the handler, unlike the states trimmers.
        /// </summary>
        private bool SetDynamicSharedPropertiesActions(Sydefen.Definitions.DigitalStrom.DigitalStromUserDefinedActionList newList)
        {
            bool returnValue = true;
            try
            {
                lock (lockOutputList)
                {
                    DigitalStromUserDefinedActionsSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SharedProperties, this.SPHandler_UserDefinedActionTrigger, newList, _Property_Actions, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Hands the new channel list and one handler per device, group and zone command to the
        /// channel trimmer, together with the old and new meter lists and the two scene-creation
        /// options.
        /// </summary>
        private bool SetDynamicSharedProperties(Sydefen.Definitions.DigitalStrom.DigitalStromChannelList newList)
        {
            bool returnValue = true;
            try
            {
                lock (lockOutputList)
                {
                        // The handlers are passed by position, so their order must match the
                        // trimmer's parameter list exactly; swapping two of the same delegate type
                        // would still compile but route commands to the wrong handler.
                        DigitalStromChannelSharedPropertyCandidateListTrimmer.Trim(
                        this.GetID, 
                        this.SharedProperties, 
                        this.SPHandler_DeviceOnOffChannelReceived,
                        this.SPHandler_DeviceIncreaseChannelReceived,
                        this.SPHandler_DeviceDecreaseChannelReceived,
                        this.SPHandler_DeviceSaveSceneChannelReceived,
                        this.SPHandler_DeviceCallSceneChannelReceived,
                        this.SPHandler_DeviceUndoSceneChannelReceived,
                        this.SPHandler_DeviceSetValueChannelReceived,
                        this.SPHandler_DeviceSetAngleChannelReceived,
                        this.SPHandler_DeviceCallSpecificScene,
                        this.SPHandler_DeviceSaveSpecificScene,
                        this.SPHandler_DeviceUpdateSceneValuesReceived,
                        this.SPHandler_GroupSaveSceneChannelReceived,
                        this.SPHandler_GroupCallSceneChannelReceived,
                        this.SPHandler_GroupUndoSceneChannelReceived,
                        this.SPHandler_GroupIncreaseChannelReceived,
                        this.SPHandler_GroupDecreaseChannelReceived,
                        this.SPHandler_GroupCallSpecificScene,
                        this.SPHandler_GroupSaveSpecificScene,
                        this.SPHandler_ZoneSaveSceneChannelReceived,
                        this.SPHandler_ZoneCallSceneChannelReceived,
                        this.SPHandler_ZoneUndoSceneChannelReceived,
                        this.SPHandler_ZoneSetValueChannelReceived,
                        this.SPHandler_ZoneIncreaseChannelReceived,
                        this.SPHandler_ZoneDecreaseChannelReceived,   
                        this.SPHandler_ZoneCallSpecificScene,
                        this.SPHandler_ZoneSaveSpecificScene,
                        this.SPHandler_ZoneGroupSensorSetValueChannelReceived,
                        this.SPHandler_ZoneHeatingControlModeTemperatureReceived,
                        this.SPHandler_ZoneHeatingControlModeReceived,
                        newList, 
                        _Property_Channels, 
                        newList.Meters,
                        _Property_Channels.Meters,
                        Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton, 
                        _Property_CreateSceneSps,
                        _Property_CreateDeviceSpecificSceneSPs);
                }
            }
            catch (Exception exc)
            {
                // A failure is only traced and reported through the return value; shared
                // properties changed before the exception stay as they are.
                SimpleTrace.Error(exc.ToString());
                returnValue = false;
            }
            return returnValue;
        }
        #endregion
        #region Processing Internal Lists/Helper

        /// <summary>
        /// Rebuilds the lookup tables from _Property_Channels in three passes over the channels and
        /// one over the meters. The first two passes catch errors per channel, so one bad channel
        /// is traced and skipped; the third pass and the meter loop have no catch, so an exception
        /// there leaves FillChannelMap.
        /// </summary>
        private void FillChannelMap()
        {
            // Only these three tables are cleared; the other tables filled below are only added
            // to, so a key that is already present keeps its earlier value.
            _ZoneNamesByZoneId.Clear();

            _ChannelMap.Clear();
            _ZoneGroupDevices.Clear();

            // First pass: maps channel names to channel ids and generated shared property names
            // back to channel names. When names repeat, the first channel wins.
            foreach (Sydefen.Definitions.DigitalStrom.DigitalStromChannel c in this._Property_Channels.Values)
            {
                try
                {
                    string s;

                    // Channels that are neither device nor sensor channels are skipped in this
                    // pass but still feed the zone and group tables in the second pass.
                    if (c.ChannelType == Sydefen.Definitions.DigitalStrom.ChannelTypes.DeviceChannel)
                    {
                        s = c.Name;
                        if (!_ChannelMap.ContainsKey(s))
                        {
                            _ChannelMap.Add(s, c.ID.ToString());
                        }

                        // The device shared property name comes from the channel with an empty
                        // suffix; it is mapped back so incoming shared property events can find
                        // their channel.
                        s = Sydefen.Definitions.DigitalStrom.DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(c, "");
                        if (!_SpName2ChanellName.ContainsKey(s))
                        {
                            _SpName2ChanellName.Add(s, c.Name);
                        }

                        // Every group of a device also gets a zone-group shared property name that
                        // maps back to this channel, so a group name resolves to the first channel
                        // seen with that zone and group.
                        foreach (int group in c.Groups.Keys)
                        {
                            s = Sydefen.Definitions.DigitalStrom.DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(c.ZoneName, c.ZoneId, c.Groups[group], group, "");
                            
                            if (!_SpName2ChanellName.ContainsKey(s))
                            {
                                _SpName2ChanellName.Add(s, c.Name);
                            }
                        }
                    }
                    else if (c.ChannelType == Sydefen.Definitions.DigitalStrom.ChannelTypes.SensorChannel)
                    {
                        s = c.Name;
                        if (!_ChannelMap.ContainsKey(s))
                        {
                            _ChannelMap.Add(s, c.ID.ToString());
                        }

                        // Sensor channels use the zone-group sensor naming with the
                        // "_SpSuffixSensorValue" suffix, and that full suffixed name is what is
                        // mapped here.
                        s = Sydefen.Definitions.DigitalStrom.DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(c, "_SpSuffixSensorValue");
                        if (!_SpName2ChanellName.ContainsKey(s))
                        {
                            _SpName2ChanellName.Add(s, c.Name);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Only the exception message is traced, not the stack, and the loop moves on
                    // to the next channel.
                    SimpleTrace.Error("Digitalstrom - FillChannelMap() foreach exception on channel " + c.Name + "/" + c.DeviceName + " Exception: " + exc.Message);
                }
            }

            // Second pass: records zone and group names and builds the zone, group and channel
            // name tree, for example a channel "Lamp1" in zone 3 with groups 1 and 2 is added to
            // both [3][1] and [3][2].
            foreach (Sydefen.Definitions.DigitalStrom.DigitalStromChannel c in this._Property_Channels.Values)
            {
                try
                {
                    if (!this._ZoneNamesByZoneId.ContainsKey(c.ZoneId))
                    {
                        this._ZoneNamesByZoneId.Add(c.ZoneId, c.ZoneName);
                    }
                    foreach (int gid in c.Groups.Keys)
                    {
                        if (!this._GroupNamesByGroupId.ContainsKey(gid))
                        {
                            this._GroupNamesByGroupId.Add(gid, c.Groups[gid]);
                        }
                    }

                    // The zone entry is created even for channels without groups, so every zone
                    // that appears has a group dictionary, even an empty one.
                    if (!this._ZoneGroupDevices.ContainsKey(c.ZoneId))
                    {
                        this._ZoneGroupDevices.Add(c.ZoneId, new Dictionary<int, List<string>>());
                    }

                    foreach (int gid in c.Groups.Keys)
                    {
                        if (!this._ZoneGroupDevices[c.ZoneId].ContainsKey(gid))
                        {
                            this._ZoneGroupDevices[c.ZoneId].Add(gid, new List<string>());
                        }
                        // Each channel name is appended for every group it belongs to, so the same
                        // name can sit in several group lists of one zone.
                        this._ZoneGroupDevices[c.ZoneId][gid].Add(c.Name);
                    }
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error("Digitalstrom - FillChannelMap() foreach exception on channel " + c.Name + "/" + c.DeviceName + " Exception: " + exc.Message);
                }
            }

            // Third pass: maps zone names to zone ids. If two zones share a name, the first id
            // seen is kept.
            foreach (Sydefen.Definitions.DigitalStrom.DigitalStromChannel c in this._Property_Channels.Values)
            {
                string zoneName = c.ZoneName;
                if (!this._ZoneIds.ContainsKey(zoneName))
                {
                    this._ZoneIds.Add(zoneName, c.ZoneId);
                }
            }

            // Meter entries are "key;value" strings: "m1;Kitchen" gives key m1 with value Kitchen,
            // while "m1" alone, or any entry with more than one ';', gives key m1 with an empty
            // value.
            foreach (string sm in this._Property_Channels.Meters)
            {
                // The first part is always present because Split returns at least one element, so
                // sm_list[0] is safe even for an empty string, which becomes key "".
                string[] sm_list = sm.Split(';');
                if (!this._Meters.ContainsKey(sm_list[0]))
                {
                    if (sm_list.Length == 2)
                    {
                        this._Meters.Add(sm_list[0], sm_list[1]);
                    }
                    else
                    {
                        this._Meters.Add(sm_list[0], "");
                    }
                }
            }
        }
        #endregion
        #region Store/Load Runtime Values
        /// <summary>
        /// Saves each device's scene values as one text block under the runtime key
        /// "DeviceSceneValues". Any exception is reported to the debug shared property and nothing
        /// is written.
        /// </summary>
        private void RuntimeValuesStore()
        {
            try
            {
                // Copies the outer dictionary so the loop does not run over _SceneValuesByDevice
                // itself; the inner per-device dictionaries are shared, not copied.
                Dictionary<string, System.Collections.Generic.Dictionary<int, SceneValue>> tempDictionary = new Dictionary<string, Dictionary<int, SceneValue>>(this._SceneValuesByDevice);

                Sydefen.Definitions.SerializableStringStringKeyValuePairList sskvpl = new Sydefen.Definitions.SerializableStringStringKeyValuePairList();

                foreach (string s in tempDictionary.Keys)
                {
                    string outString = "";
                    foreach( int sceneNumber in tempDictionary[s].Keys)
                    {
                        SceneValue value = tempDictionary[s][sceneNumber];
                        // One line per scene: scene 5 with value 128 and dontCare false becomes
                        // "5;128:False\n". The trailing newline means each block ends with an
                        // empty piece when RuntimeValuesLoad splits it.
                        outString += sceneNumber.ToString() + ";" + value.GetSeperatedString(':') + '\n';
                    }
                    sskvpl.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringStringKeyValuePair(new KeyValuePair<string, string>(s, outString)));
                }

                // The whole list is written at once, so each call replaces the previously stored
                // scene values.
                SetRTValue("DeviceSceneValues", sskvpl);
            }
            catch
            {
                // The error is not traced and the exception text is dropped; only this fixed
                // message reaches the debug shared property.
                PrintToDebugSp("Error saving runtime data.", true, false);
            }
        }

        /// <summary>
        /// Rebuilds _SceneValuesByDevice from the text written by RuntimeValuesStore. The field is
        /// swapped in only after every device has been parsed, so a failure part-way leaves the old
        /// values untouched.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            try
            {
                Dictionary<string, Dictionary<int, SceneValue>> values = new Dictionary<string, Dictionary<int, SceneValue>>();
                Sydefen.Definitions.SerializableStringStringKeyValuePairList sceneValues = new Sydefen.Definitions.SerializableStringStringKeyValuePairList();
                // A stored object of another type makes the cast throw and ends in the catch; a
                // missing value gives null and keeps the current dictionary.
                sceneValues = (Sydefen.Definitions.SerializableStringStringKeyValuePairList)GetRTValue("DeviceSceneValues");

                if (sceneValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringStringKeyValuePair content in sceneValues)
                    {
                        string deviceNameKey = content.Key; 
                        string concatValues = content.Value; // this has to be splitted again 
                        // Splitting "5;128:False\n7;0:True\n" gives "5;128:False", "7;0:True" and
                        // a final empty string, which the length check below skips.
                        string[] valueSeperations = concatValues.Split('\n'); // value seperation

                        // Add throws on a repeated device key, which sends the whole load to the
                        // catch with nothing applied.
                        values.Add(deviceNameKey, new Dictionary<int, SceneValue>());

                        foreach ( string s in valueSeperations )
                        {
                            // Each piece must split into exactly a scene number and a
                            // "value:dontCare" pair; any other shape is dropped without a trace.
                            string[] sceneValuelist = s.Split(';'); // sceneNumber und Value
                            if ( sceneValuelist.Length == 2 ) // if there is a sceneNumber and a Value
                            {
                                int sceneNumber = -1;
                                // When the parse fails the out value becomes 0, not -1, so the
                                // check below only removes negative numbers such as "-3".
                                int.TryParse(sceneValuelist[0], out sceneNumber);
                                // The value part goes through the string constructor, so an
                                // unreadable value is stored as 0 with dontCare false, and the
                                // angle is always -1.
                                SceneValue value = new SceneValue(sceneValuelist[1], ':');

                                // If a scene number appears twice for one device, the first line
                                // wins and later ones are ignored.
                                if (sceneNumber >= 0 && !values[deviceNameKey].ContainsKey(sceneNumber))
                                {
                                    // only if sceneNumber is valid
                                    values[deviceNameKey].Add(sceneNumber, value);
                                }
                            }
                        }
                    }
                    // The new dictionary replaces the field as a whole, so devices that were in
                    // memory but not in the stored data are dropped.
                    this._SceneValuesByDevice = new Dictionary<string,Dictionary<int,SceneValue>>(values);
                }

            }
            catch
            {
                // Like saving, a load failure only reports to the debug shared property; the
                // in-memory scene values stay as they were.
                PrintToDebugSp("Error loading runtime values", true, false);
            }
        }
        #endregion
        #region Store/Load Config DB Values

        #region IDataConfigAccess

        /// <summary>
        /// ConnectToRTConfigDataStore
        /// </summary>
        /// <param name="CDbAM"></param>
        public void ConnectToRTConfigDataStore(Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager CDbAM)
        {
            // Keeps the manager that ConfigValuesLoad, ConfigValuesStore and GetConfigManager all
            // use; it must be set before any load.
            _RTConfigValues = CDbAM;
        }



        /// <summary>
        /// DisconnectFromRTConfigDataStore
        /// </summary>
        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }



        /// <summary>
        /// ConfigValuesLoad
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public object ConfigValuesLoad(string sName)
        {
            // Values are keyed by this component's AutoIncrementID and the name, so two instances
            // of the component do not share configuration entries.
            return _RTConfigValues.GetValue(base.AutoIncrementID, sName);
        }



        /// <summary>
        /// ConfigValuesStore
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="Value"></param>
        public void ConfigValuesStore(string sName, object Value)
        {
            // When disconnected the value is dropped without error, unlike ConfigValuesLoad, which
            // needs a connected manager.
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(base.AutoIncrementID, sName, Value);
            }
        }



        /// <summary>
        /// GetConfigManager
        /// </summary>
        /// <returns></returns>
        public Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager GetConfigManager()
        {
            // Returns null after DisconnectFromRTConfigDataStore or before the first connect, so
            // callers must check for null.
            return _RTConfigValues;  // is needed for the Watch-Threads which loads the values from DB to HW.
        }

        #endregion


        /// <summary>
        /// GetPropertyNames
        /// </summary>
        /// <returns></returns>
        public Sydefen.Definitions.Common.StringList GetPropertyNames()
        {
            // Lists "ApplicationToken" as the only configuration property; this is the same key
            // LoadApplicationToken reads.
            Sydefen.Definitions.Common.StringList listProperties = new Sydefen.Definitions.Common.StringList();

            listProperties.Add("ApplicationToken");

            return listProperties;
        }



        /// <summary>
        /// LoadApplicationToken
        /// </summary>
        private void LoadApplicationToken()
        {
            string value;

            // The as-cast turns a missing value or one of another type into null instead of
            // throwing.
            value = ConfigValuesLoad("ApplicationToken") as string;

            // A null result keeps the current token, so an absent database entry never clears a
            // token that is already set.
            if (value != null)
            {
                _Property_ApplicationToken = (string)value;
            }
        }

        #endregion

        /// <summary>
        /// IsConnection
        /// </summary>
        /// <returns></returns>
        public override bool IsConnection()
        {
            // Always reports true, whatever the live connection state.
            return true;
        }

        /// <summary>
        /// The next three values are in milliseconds: 10000 is 10 seconds, 120000 is 2 minutes and
        /// 30000 is 30 seconds.
        /// </summary>
        private int _GetDSEventTimeout = 10000;

        private int _ConnectionCheckIntervall = 120000; // Default 2min
        private int _ReconnectIntervall = 30000; // Default: 30sec
        private bool _DriverOn = true;
        /// <summary>
        /// Two separate thread-safe queues keep state update requests apart from other requests, so
        /// producers on other threads can enqueue without taking a lock.
        /// </summary>
        private ConcurrentQueue<DigitalStromRequest> _StateUpdateRequests = new ConcurrentQueue<DigitalStromRequest>();     
        private ConcurrentQueue<DigitalStromRequest> _Requests = new ConcurrentQueue<DigitalStromRequest>();
        
        /// <summary>
        /// These four lists are plain List instances, unlike the zone-group collections below, so
        /// access from more than one thread needs outside locking such as dimmLock.
        /// </summary>
        List<string> _DevicesToIncrease = new List<string>();
        List<string> _DevicesToDecrease = new List<string>();
        List<int> _ZonesToIncrease = new List<int>();
        List<int> _ZonesToDecrease = new List<int>();
        /// <summary>
        /// Maps a zone id to the group ids queued in that zone; only the outer dictionary is
        /// concurrent, and the inner lists are plain Lists.
        /// </summary>
        ConcurrentDictionary<int, List<int>> _ZoneGroupsToIncrease = new ConcurrentDictionary<int, List<int>>();
        ConcurrentDictionary<int, List<int>> _ZoneGroupsToDecrease = new ConcurrentDictionary<int, List<int>>();
        Dictionary<string, string> _Meters = new Dictionary<string, string>();
        Dictionary<string, string> _SpName2ChanellName = new Dictionary<string, string>();
        Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();
        Dictionary<int, string> _ZoneNamesByZoneId = new Dictionary<int, string>();
        Dictionary<int, string> _GroupNamesByGroupId = new Dictionary<int, string>();
        Dictionary<string, string> MapDsUid2ChannelName = new Dictionary<string, string>();
        Dictionary<string, int> OutputModes = new Dictionary<string, int>();
        Dictionary<string, bool> DevicePresence = new Dictionary<string, bool>();
        /// <summary>
        /// Zone id to group id to channel names; FillChannelMap fills it in its second pass.
        /// </summary>
        Dictionary<int, Dictionary<int, List<string>>> _ZoneGroupDevices = new Dictionary<int, Dictionary<int, List<string>>>();
        Dictionary<string, int> _ZoneIds = new Dictionary<string, int>();

        /// <summary>
        /// Scene histories for each level a scene can be called on: device name, zone id, zone and
        /// group ids, apartment-wide group id, and one for the whole apartment.
        /// </summary>
        Dictionary<string, SceneHistory> SceneHistory_Devices = new Dictionary<string, SceneHistory>();
        Dictionary<int, SceneHistory> SceneHistory_Zones = new Dictionary<int, SceneHistory>();
        Dictionary<int, Dictionary<int, SceneHistory>> SceneHistory_ZoneGroups = new Dictionary<int, Dictionary<int, SceneHistory>>();
        Dictionary<int, SceneHistory> SceneHistory_ApartmentGroups = new Dictionary<int, SceneHistory>();
        SceneHistory SceneHistory_Apartment = new SceneHistory();

        // locks
        object lockOutputList = new object();
        /// <summary>
        /// Second lock, separate from lockOutputList, so event handling does not wait on shared
        /// property trimming.
        /// </summary>
        object EventLock = new object();

        // vars for runtime value storage to keep values over restarts
        Dictionary<string, Dictionary<int, SceneValue>> _SceneValuesByDevice = new Dictionary<string, Dictionary<int, SceneValue>>();
        /// <summary>
        /// Keyed by Guid to hold the last boolean value of each scene shared property.
        /// </summary>
        Dictionary<Guid, bool> _LastSceneSpValues = new Dictionary<Guid, bool>();


        /// <summary>
        /// Starts at int.MinValue before any explicit server contact has been recorded.
        /// </summary>
        int _LastExplicitServerContact = int.MinValue;
        /// <summary>
        /// Dedicated lock objects let connection checks and dimming be serialized on their own,
        /// apart from the output list and event locks.
        /// </summary>
        private object isConectBlockObject = new object();
        private object dimmLock = new object();

        #endregion
    }
}
