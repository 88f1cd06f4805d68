/*
 * Drives an IR and serial gateway reached by IP address. Each configured connector becomes one or
 * more shared properties, and a value written to one of them is sent through a GlobalCacheWrapper,
 * either as a stored IR code or as serial text. The outcome of each send is reported on the Debug
 * shared property, and reachability is reported on DriverState. At start-up the component
 * registers its static properties, then one shared property per connector and code, then links IR
 * codes to their shared property IDs in AfterLoad. SendValuesAfterAllComponentsAreTurnedOn opens
 * the connection on a background task, and a 5-second timer then probes the host and rebuilds the
 * wrapper when a probe fails. CleanUp stops that timer; the timer tick, CleanUp and
 * InitGlobalCache share _ConnectionLock and the volatile flags across thread-pool threads.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Descriptor.Property;
using Sydefen.Definitions.GlobalCache;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.GlobalCache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.GlobalCache
{
    public class GlobalCacheComponent : SydefenComponent
    {
        /// <summary>
        /// Set by CleanUp and cleared by InitGlobalCache; a timer tick that sees it set returns
        /// without probing the device.
        /// </summary>
        private bool _StopRequested = false;
        /// <summary>
        /// Created anew by each InitGlobalCache with the current IP address; the send handlers skip
        /// sending while it is null.
        /// </summary>
        private GlobalCacheWrapper _GlobalCache = null;
        private System.Timers.Timer _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Volatile because the timer's Elapsed handler reads it on a thread-pool thread while
        /// StartConnectionTimer and StopConnectionTimer write it on other threads.
        /// </summary>
        volatile bool _StopRequestedConnectionTimer = false;
        /// <summary>
        /// Last known reachability of the device; the timer compares it with each new probe so
        /// DriverState is sent only when the state changes.
        /// </summary>
        volatile bool _Connected = false;
        /// <summary>
        /// Serializes CleanUp with the timer tick. Monitor is reentrant, so the tick may call
        /// CleanUp and InitGlobalCache while holding this lock.
        /// </summary>
        private readonly object _ConnectionLock = new object();


        /// <summary>
        /// Runtime switch that gates connection start-up. The initial true is overwritten from the
        /// DriverOnOff property in AfterLoad and TurnOn.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Maps an IR code name to its ID as a string, the key form used by _Property_IrCodes;
        /// filled by FillChannelMaps.
        /// </summary>
        private Dictionary<string, string> MapCodeNameToCodeChannelId = new Dictionary<string, string>();
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();


        #region Properties
        /// <summary>
        /// Typed accessors over the component's property store. Each key string must match a name
        /// registered in InitStaticProperties, or the casts in the getters will not find the
        /// expected value.
        /// </summary>
        public GlobalCacheIrCodeList _Property_IrCodes
        {
            get
            {
                return (GlobalCacheIrCodeList)GetValue("IrCodes");
            }
            set
            {
                SetValue("IrCodes", value);
            }
        }
        public GlobalCacheConnectorList _Property_Connectors
        {
            get
            {
                return (GlobalCacheConnectorList)GetValue("Connectors");
            }
            set
            {
                SetValue("Connectors", value);
            }
        }
        public string _Property_IpAddress
        {
            get
            {
                return (string)GetValue("IpAddress");
            }
            set
            {
                SetValue("IpAddress", value);
            }
        }

        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        public bool _Property_AddCr
        {
            get
            {
                return (bool)GetValue("SerialAddCr");
            }
            set
            {
                SetValue("SerialAddCr", value);
            }
        }
        public bool _Property_AddLf
        {
            get
            {
                return (bool)GetValue("SerialAddLf");
            }
            set
            {
                SetValue("SerialAddLf", value);
            }
        }
        #endregion Properties


        #region SharedProperties
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutDriverState;

        private SharedProperty _spInOutDriverOnOff;
        #endregion SharedPropertyNames

        #region Public
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this.AddProperty("IrCodes", typeof(GlobalCacheIrCodeList), DescriptorSerializableBase.ProtectionGroup.Private, new GlobalCacheIrCodeList());
            this.AddProperty("Connectors", typeof(GlobalCacheConnectorList), DescriptorSerializableBase.ProtectionGroup.Private, new GlobalCacheConnectorList());
            this.AddProperty("IpAddress", typeof(string), DescriptorSerializableBase.ProtectionGroup.Admin, "0.0.0.0");
            this.AddProperty("SerialAddCr", typeof(bool), DescriptorSerializableBase.ProtectionGroup.Admin, true);
            this.AddProperty("SerialAddLf", typeof(bool), DescriptorSerializableBase.ProtectionGroup.Admin, true);

            this.AddProperty("DriverOnOff", typeof(bool), DescriptorSerializableBase.ProtectionGroup.Admin, false);


            // Only SpDriverOnOff has an input handler, so writing it from outside switches the
            // driver at runtime through SPHandler_DriverOnOff.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                              SPHandler_DriverOnOff,
                                              null, true);

            _spOutDriverState = base.SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(DataPointBooleanValue));

            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String));

            // Copies the IP address into the connector list so the connectors know the server
            // address. AfterLoad, TriggerIpAddress and TriggerConnectors keep this copy in sync.
            _Property_Connectors.Server = _Property_IpAddress;
        }



        /// <summary>
        /// Starts the device connection without blocking the caller, then builds the code-name map
        /// and publishes the current driver switch state.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
                Task.Factory.StartNew(() => InitGlobalCache());

            // Runs on the calling thread while InitGlobalCache may already be running on its task;
            // sends only happen through the handlers, which need the map.
            FillChannelMaps();


            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }


        /// <summary>
        /// Supplies display names for the dynamic serial shared properties. The two suffix checks
        /// are independent: a name ending in "SerialOutputSuffix_WithCrLf" does not end in
        /// "SerialOutput".
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;
            var sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (spName.EndsWith("SerialOutputSuffix_WithCrLf"))
                spinf.DisplayName = TranslateDynSpName(spName, "GlobalCache.SerialDataWithCrLf");
            else if (spName.EndsWith("SerialOutput"))
                spinf.DisplayName = TranslateDynSpName(spName, "GlobalCache.SerialData");

            // Also copies the translated name onto the live shared property, so later displays
            // show it without another lookup.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the translated resource
        /// text. For example, "Port1#SerialOutput" becomes "Port1#" followed by the translation of
        /// resKey.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string spDispName;

            try
            {
                // With no '#' in the name, lastInd is -1 and Substring throws. The catch then logs
                // the error and returns the raw name.
                int lastInd = spName.LastIndexOf("#", StringComparison.Ordinal);
                spDispName = spName.Substring(0, lastInd) + "#";
                spDispName += PDRes.GetString(resKey);
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                spDispName = spName;
            }
            return spDispName;
        }

        /// <summary>
        /// Cleanup runs on a background task, so the base shutdown does not wait for a running
        /// timer tick to release the lock.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }
        #endregion Public

        #region Private
        /// <summary>
        /// Stops the reconnect timer and raises _StopRequested inside the lock. Taking the lock
        /// makes this wait for a tick in progress, and any tick that gets the lock afterwards sees
        /// the flag and returns early.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int beginTickCount = System.Environment.TickCount;

            try
            {

                // Reentrant here when called from the timer tick, which already holds this lock.
                lock (_ConnectionLock)
                {
                    StopConnectionTimer();
                    _StopRequested = true;
                }

            }
            catch (Exception err)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + err.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, System.Environment.TickCount - beginTickCount));

            PrintMessageToDebugSp("Clean up done.", false);
        }

        /// <summary>
        /// Creates the per-connector shared properties. An IR connector gets one per IR code, so 2
        /// IR connectors and 3 codes give 6 properties. A serial connector gets two: a plain one
        /// and a "Suffix_WithCrLf" one that appends line endings before sending.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (GlobalCacheConnector connector in _Property_Connectors.Values)
            {
                if (connector.ConnectorType.IsIr())
                {
                    foreach (GlobalCacheIRCode irCode in _Property_IrCodes.Values)
                    {

                        var irSpName = connector.GetIrCodeSpNameFromChannelName(irCode);
                        // Every IR property uses SPHandler_ChannelTriggered, which finds the
                        // connector and the code again by parsing this name at send time.
                        SharedProperty sp = base.SharedProperties.AddSharedProperty(GetID, irSpName, null, new Type[] { typeof(object) }, SPHandler_ChannelTriggered, null, false);

                    }
                }
                else if (connector.ConnectorType.IsSerial())
                {
                    var serialSpName = connector.GetSerialSpNameFromChannelName("");
                    var serialSpName2 = connector.GetSerialSpNameFromChannelName("Suffix_WithCrLf");
                    SharedProperty spS = base.SharedProperties.AddSharedProperty(GetID, serialSpName, null, new Type[] { typeof(object) }, SPHandler_SerialTriggered, null, false);
                    var spSn = base.SharedProperties.AddSharedProperty(GetID, serialSpName2, null, new Type[] { typeof(object) }, SPHandler_SerialWithNewlineTriggered, null, false);
                }
            }
        }


        /// <summary>
        /// Links each IR code to the shared property whose internal name equals the code's name,
        /// storing that property's SPID on the code. Codes with no matching property keep their
        /// current SPID.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (GlobalCacheIRCode irCode in _Property_IrCodes.Values)
            {
                SharedProperty spmy = base.SharedProperties.GetSharedPropertyByInternalName(irCode.Name);
                if (spmy != null)
                    irCode.SPID = spmy.SPID;
            }

            // Loads the persisted driver switch into the runtime flag before
            // SendValuesAfterAllComponentsAreTurnedOn decides whether to connect.
            _DriverActivated = _Property_DriverOnOff;
            _Property_Connectors.Server = _Property_IpAddress;
        }

        /// <summary>
        /// Cleanup is queued before base disposal, so it may run after the base Dispose has
        /// finished.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }


        public override void TurnOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }


        /// <summary>
        /// The base class handles its own properties first. Only if it reports failure is the name
        /// matched against this component's properties; an unknown name returns the base result of
        /// false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {

            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                if (sInternalPropertyName == "IrCodes")
                    success = TriggerIrCodesChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "IpAddress")
                    success = TriggerIpAddress(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    success = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "Connectors")
                    success = TriggerConnectors(value, ref errorMessage);
                else if (sInternalPropertyName == "SerialAddCr")
                    success = TriggerAddCr(value, ref errorMessage);
                else if (sInternalPropertyName == "SerialAddLf")
                    success = TriggerAddLf(value, ref errorMessage);
            }
            return success;
        }

        /// <summary>
        /// Each of these Trigger helpers converts and stores the value. A conversion exception is
        /// logged, its message is returned through ErrorMessage, and false is returned.
        /// </summary>
        private bool TriggerAddCr(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_AddCr = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                ErrorMessage = err.Message;
            }

            return success;
        }
        private bool TriggerAddLf(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_AddLf = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                ErrorMessage = err.Message;
            }

            return success;
        }


        /// <summary>
        /// Besides storing the address, this pushes it into the connector list. The open wrapper
        /// keeps the address it was built with until InitGlobalCache runs again.
        /// </summary>
        private bool TriggerIpAddress(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_IpAddress = Convert.ToString(Value);
                success = true;

                _Property_Connectors.Server = _Property_IpAddress;
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                ErrorMessage = err.Message;
            }

            return success;
        }

        /// <summary>
        /// Updates both the stored property and the runtime flag, but does not connect or
        /// disconnect. Only SPHandler_DriverOnOff starts or stops the connection.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);

                _DriverActivated = _Property_DriverOnOff;

                success = true;
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                ErrorMessage = err.Message;
            }

            return success;
        }

        /// <summary>
        /// Applies the new code list through the trimmer, then rebuilds the name-to-ID map from
        /// _Property_IrCodes. The map is rebuilt only when the trim succeeded.
        /// </summary>
        private bool TriggerIrCodesChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // A Value of another type makes this cast throw; the catch turns that into a false
                // result with the exception message.
                GlobalCacheIrCodeList newList = (GlobalCacheIrCodeList)Value;
                success = SetDynamicSharedPropertiesIrCodes(newList);
                if (success)
                    FillChannelMaps();
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                ErrorMessage = err.Message;
            }
            return success;
        }


        private bool TriggerConnectors(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                GlobalCacheConnectorList newList = (GlobalCacheConnectorList)Value;
                // Stamps the current IP address onto the incoming list before it is applied, so
                // connectors added through this path carry the server address too.
                newList.Server = _Property_IpAddress;
                success = SetDynamicSharedPropertiesConnectors(newList);
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                ErrorMessage = err.Message;
            }
            return success;
        }


        /// <summary>
        /// Hands the new list, the current lists, the IR handler and the communication facade to
        /// the trimmer. Any exception is logged and reported as false, which makes TriggerValue
        /// fail.
        /// </summary>
        private bool SetDynamicSharedPropertiesIrCodes(GlobalCacheIrCodeList newList)
        {
            bool success = true;
            try
            {
                GlobalCacheIrCodeSharedPropertyCandidateListTrimmer.Trim(GetID,
                            SharedProperties,
                            SPHandler_ChannelTriggered,
                            newList,
                            this._Property_IrCodes,
                            this._Property_Connectors,
                            ComponentCommunicationFacade.Singleton);
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                success = false;
            }
            return success;
        }

        private bool SetDynamicSharedPropertiesConnectors(GlobalCacheConnectorList newList)
        {
            bool success = true;
            try
            {
                // Receives all three send handlers, because a connector list change can add IR
                // properties as well as both kinds of serial property.
                GlobalCacheConnectorSharedPropertyCandidateListTrimmer.Trim(GetID,
                            SharedProperties,
                            SPHandler_ChannelTriggered,
                            SPHandler_SerialTriggered,
                            SPHandler_SerialWithNewlineTriggered,
                            newList,
                            this._Property_Connectors,
                            this._Property_IrCodes,
                            ComponentCommunicationFacade.Singleton);
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Acts only on a change of state: off to on starts InitGlobalCache, and on to off starts
        /// CleanUp, each on its own task. Repeating the same value just stores it. A value that is
        /// not boolean is ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            if (SydefenValueChecker.IsBoolean(value))
            {
                bool valueToSet = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (valueToSet && !_DriverActivated)
                { //we activate the driver -> init the device connection
                    Task.Factory.StartNew(() => InitGlobalCache());
                }
                else if (!valueToSet && _DriverActivated)
                {
                    Task.Factory.StartNew(() => CleanUp());
                }

                // Only the runtime flag changes; the persisted DriverOnOff property is left as it
                // was.
                _DriverActivated = valueToSet;

            }
        }
        /// <summary>
        /// If two codes share a name, the first one listed keeps the map entry and later ones are
        /// skipped, so ContainsKey prevents a duplicate-key exception.
        /// </summary>
        private void FillChannelMaps()
        {
            MapCodeNameToCodeChannelId.Clear();
            foreach (var item in this._Property_IrCodes.Values)
            {
                if (!MapCodeNameToCodeChannelId.ContainsKey(item.Name))
                    MapCodeNameToCodeChannelId.Add(item.Name, item.ID.ToString());
            }
        }

        /// <summary>
        /// The connector name is everything before the last '#'. For example, "Port1#SerialOutput"
        /// selects connector "Port1". The value is sent as its ToString() text without line
        /// endings.
        /// </summary>
        private void SPHandler_SerialTriggered(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string resultInfo = null;
            System.Net.HttpStatusCode resultCode = default(System.Net.HttpStatusCode);
            if (sharedProperty.Name.Contains("#"))
            {
                string ConnectionSpName = sharedProperty.Name;
                int index = ConnectionSpName.LastIndexOf("#");
                string connectorName = ConnectionSpName.Substring(0, index);

                foreach (GlobalCacheConnector connector in _Property_Connectors.Values)
                {
                    // The loop does not stop at the first match, so every connector with this name
                    // and a serial type receives the message.
                    if (connector.Name.Equals(connectorName))
                    {
                        if (connector.ConnectorType.IsSerial())
                        {
                            if (this._GlobalCache != null)
                            {
                                if (_GlobalCache.SendSerial(connector, value.ToString(), out resultInfo, out resultCode))
                                {
                                    string msg = "Sucessfully sent serial message " + value.ToString() + " to connector " + connector.Name + ": " + resultInfo;
                                    PrintMessageToDebugSp(msg, false);
                                }
                                else
                                {

                                    string msg = "Error sending Serial message " + value.ToString() +" to connector " + connector.Name + ": " + resultInfo;
                                    PrintMessageToDebugSp(msg, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as SPHandler_SerialTriggered, but appends "\r" and then "\n" according to
        /// the two flags. For example, "PWR" with both flags on is sent as "PWR\r\n".
        /// </summary>
        private void SPHandler_SerialWithNewlineTriggered(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string resultInfo = null;
            System.Net.HttpStatusCode resultCode = default(System.Net.HttpStatusCode);
            if (sharedProperty.Name.Contains("#"))
            {
                string ConnectionSpName = sharedProperty.Name;
                int index = ConnectionSpName.LastIndexOf("#");
                string connectorName = ConnectionSpName.Substring(0, index);

                foreach (GlobalCacheConnector connector in _Property_Connectors.Values)
                {
                    if (connector.Name.Equals(connectorName))
                    {
                        if (connector.ConnectorType.IsSerial())
                        {
                            if (this._GlobalCache != null)
                            {
                                string toSend = value.ToString();
                                if (_Property_AddCr)
                                    toSend += "\r";
                                if (_Property_AddLf)
                                    toSend += "\n";
                                if (_GlobalCache.SendSerial(connector, toSend, out resultInfo, out resultCode))
                                {
                                    // The line endings are escaped in the debug text so that, for
                                    // example, "PWR\r\n" shows as "PWR\\r\\n" on one line.
                                    string msg = "Sucessfully sent serial message " + toSend.Replace("\r", "\\r").Replace("\n", "\\n") + " to connector " + connector.Name + ": " + resultInfo;
                                    PrintMessageToDebugSp(msg, false);
                                }
                                else
                                {
                                    string msg = "Error sending Serial message " + toSend.Replace("\r", "\\r").Replace("\n", "\\n") + " to connector " + connector.Name + ": " + resultInfo;
                                    PrintMessageToDebugSp(msg, false);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Serves IR code properties and serial connectors. The split uses the first '#', so
        /// connector names cannot contain '#' while code names can. For example, "Tv#Vol#Up" gives
        /// connector "Tv" and code "Vol#Up".
        /// </summary>
        private void SPHandler_ChannelTriggered(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string irResultInfo = null;
            System.Net.HttpStatusCode irResultCode = default(System.Net.HttpStatusCode);
            string serialResultInfo = null;
            System.Net.HttpStatusCode serialResultCode = default(System.Net.HttpStatusCode);
            if (sharedProperty.Name.Contains("#"))
            {
                string ConnectionSpName = sharedProperty.Name;
                int index = ConnectionSpName.IndexOf("#");
                string connectorName = ConnectionSpName.Substring(0, index);
                foreach (GlobalCacheConnector connector in _Property_Connectors.Values)
                {
                    if (connector.Name.Equals(connectorName))
                    {
                        if (connector.ConnectorType.IsIr())
                        {
                            // Takes all text after the first '#' as the IR code name; the written
                            // value itself is not used on the IR path.
                            string irCodeName = ConnectionSpName.Substring(index + 1, ConnectionSpName.Length - index - 1); ;
                            // Both checks are needed. The name-to-ID map is rebuilt separately
                            // from the code list, so an ID from the map may no longer exist in the list.
                            if (MapCodeNameToCodeChannelId.ContainsKey(irCodeName) && _Property_IrCodes.Contains(MapCodeNameToCodeChannelId[irCodeName]))
                            {
                                GlobalCacheIRCode code = _Property_IrCodes[MapCodeNameToCodeChannelId[irCodeName]];
                                if (this._GlobalCache != null)
                                {
                                    if (_GlobalCache.SendIrCode(connector, code, out irResultInfo, out irResultCode))
                                    {
                                        string msg = "Sucessfully sent IR code " + code.Name + " to connector " + connector.Name + ": " + irResultInfo;
                                        PrintMessageToDebugSp(msg, false);
                                    }
                                    else
                                    {
                                        string msg = "Error sending IR code " + code.Name + " to connector " + connector.Name + ": " + irResultInfo;
                                        PrintMessageToDebugSp(msg, false);
                                    }
                                }
                            }
                        }
                        else if (connector.ConnectorType.IsSerial())
                        {
                            // For a serial connector reached through this handler, the written
                            // value is sent as text, as in SPHandler_SerialTriggered.
                            if (this._GlobalCache != null)
                            {
                                if (_GlobalCache.SendSerial(connector, value.ToString(), out serialResultInfo, out serialResultCode))
                                {
                                    string msg = "Sucessfully sent serial message " + value.ToString() + " to connector " + connector.Name + ": " + serialResultInfo;
                                    PrintMessageToDebugSp(msg, false);
                                }
                                else
                                {

                                    string msg = "Error sending Serial message " + value.ToString() + " to connector " + connector.Name + ": " + serialResultInfo;
                                    PrintMessageToDebugSp(msg, false);
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Builds a fresh wrapper from the current IP address, probes the device once, publishes
        /// the result on DriverState and starts the 5-second check timer. The timer is started only
        /// when the probe does not throw.
        /// </summary>
        private void InitGlobalCache()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int beginTickCount = System.Environment.TickCount;

            // Clears the stop request that CleanUp set, so the new timer's ticks are not skipped.
            this._StopRequested = false;

            _GlobalCache = new GlobalCacheWrapper(_Property_IpAddress);

            try
            {
                string info;
                HostResponse r;
                bool success = _GlobalCache.GetHostInfo(out info, out r);

                if (success)
                    PrintMessageToDebugSp("Init done.", false);
                else
                    PrintMessageToDebugSp("Error initializing the device: " + info, true);

                _Connected = success;
                _spOutDriverState.SendValue(_Connected);

                //use this instead of a single check
                StartConnectionTimer();
            }
            catch (Exception err)
            {
                PrintMessageToDebugSp("Exception initializing the device: " + err.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + err.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - beginTickCount));
        }


        /// <summary>
        /// Disposes any previous timer before creating a new one. The -= before += keeps the
        /// handler from being attached twice; on a new timer it removes nothing.
        /// </summary>
        private void StartConnectionTimer()
        {
            _StopRequestedConnectionTimer = false;

            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }

            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = 5000;
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Detaches the handler before stopping, so a tick that is already queued no longer reaches
        /// this component's handler. The field is nulled so that StartConnectionTimer can tell no
        /// timer is running.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;

            if (_CyclicCheckAndReconnectTimer != null)
            {
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on pool threads, and ticks can overlap when a probe
        /// is slow. TryEnter skips a tick instead of queueing it behind one that holds the lock.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!System.Threading.Monitor.TryEnter(_ConnectionLock))
                return;
            try
            {
                if (_StopRequested || _StopRequestedConnectionTimer)
                    return;

                string info;
                HostResponse r;
                bool success = _GlobalCache.GetHostInfo(out info, out r);

                if (!success)
                {
                    // Rebuilds the connection inside the lock. CleanUp disposes this very timer,
                    // and InitGlobalCache creates a replacement and publishes its own result, then
                    // one more probe decides the final state.
                    CleanUp(); //close all and establish new connection
                    InitGlobalCache();
                    if (_GlobalCache != null)
                        success = _GlobalCache.GetHostInfo(out info, out r);
                }

                // Sends DriverState only on a change. For example, if it was connected, the probe
                // failed and the reconnect also failed, InitGlobalCache has already sent false and
                // set _Connected, so nothing more is sent here.
                if (!_Connected && success)
                    _spOutDriverState.SendValue(true);
                else if (_Connected && !success)
                    _spOutDriverState.SendValue(false);

                _Connected = success;
            }
            finally
            {
                // Runs on every exit, including the early return on a stop request, so the lock
                // taken by TryEnter is always released.
                System.Threading.Monitor.Exit(_ConnectionLock);
            }
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }
        #region RuntimeValues

        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {

        }
        #endregion RuntimeValues


        /// <summary>
        /// Sends the text to the Debug shared property when it has been created, which is the case
        /// after InitStaticProperties. With traceLog set, it also writes the text to the trace log
        /// as an error with a "GlobalCache: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            var msgToSend = message;
            if (_spOutDebug != null)
                _spOutDebug.SendValue(msgToSend);

            if(traceLog)
                SimpleTrace.Error("GlobalCache: " + message);
        }

        public override bool IsConnection()
        {
            return true;
        }
        #endregion
    }
}
