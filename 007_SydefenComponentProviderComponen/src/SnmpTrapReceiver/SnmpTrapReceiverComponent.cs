/*
 * Listens for SNMP traps through a wrapper, matches each incoming trap against the configured
 * channels and forwards its variable values to per-channel shared properties. It also publishes
 * debug text and a one-line summary of every trap. Static properties (channels, engine id, local
 * IP and port, driver switch, legacy flag) are registered in InitStaticProperties and changed
 * through TriggerValue. InitDynamicProperties creates the per-channel value and "_Source"
 * properties whose names the trap handler later looks up. InitSnmp starts the receiver on a
 * background task once all components are on, and CleanUp closes it on turn-off, simulation end,
 * dispose or a driver-off signal.
 */
using System;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Snmp;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.SnmpTrapReceiver
{
    /// <summary> Snmp Trap Receiver Component. </summary>
    public class SnmpTrapReceiverComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        public SnmpTrapReceiverComponent() : base()
        {
        }

        #region Member

        /// <summary>
        /// Running state of the receiver as seen by the driver switch, compared against each
        /// incoming SpDriverOnOff value so that only a change starts or stops it; overwritten from
        /// the stored DriverOnOff property once all components are on.
        /// </summary>
        private bool _DriverOn = true;

        /// <summary>
        /// Built anew by every InitSnmp call and closed by CleanUp, which leaves the field set;
        /// null until the first init, which CleanUp tolerates through the null-conditional call.
        /// </summary>
        SnmpTrapReceiverWrapper TrapReceiver = null;

        // Shared Properties
        SharedProperty _SPOutDebug = null;
        /// <summary>
        /// Receives one formatted line for every trap, whether or not any channel matched it.
        /// </summary>
        SharedProperty _SPOutAllTraps = null;
        /// <summary>
        /// Works in both directions: incoming values go to SPHandler_DriverOnOff, and the current
        /// state is sent out after all components are turned on.
        /// </summary>
        SharedProperty _SPInOutDriverOnOff = null;

        #endregion

        #region Properties

        public bool _Property_DriverOnOff
        {
            get
            {
                // The cast throws if the stored value is not a boolean; the same holds for the
                // other typed getters below.
                return (Boolean)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        public string _Property_AuthoritativeEngineId
        {
            get
            {
                return (String)GetValue("AuthoritativeEngineId");
            }
            set
            {
                SetValue("AuthoritativeEngineId", value);
            }
        }

        public SnmpTrapReceiverChannelList _Property_Channels
        {
            get
            {
                return (SnmpTrapReceiverChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }

        /// <summary>
        /// Backed by the internal property "ManagerPort", not a name matching the C# property; the
        /// IP below likewise uses "ManagerIp".
        /// </summary>
        public int _Property_LocalPort
        {
            get
            {
                return (Int32)GetValue("ManagerPort");
            }
            set
            {
                SetValue("ManagerPort", value);
            }
        }

        public string _Property_LocalIP
        {
            get
            {
                return (String)GetValue("ManagerIp");
            }
            set
            {
                SetValue("ManagerIp", value);
            }
        }

        public bool _Property_Legacy
        {
            get
            {
                return (Boolean)GetValue("LegacyImplementation");
            }
            set
            {
                SetValue("LegacyImplementation", value);
            }
        }

        #endregion

        #region InitStaticProperties

        /// <summary>
        /// Registers each property with its default: port 162 (the standard SNMP trap port), driver
        /// on, legacy off and an empty IP, which makes InitSnmp stop with an error until an IP is
        /// set.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Channels", typeof(SnmpTrapReceiverChannelList), PropertyGUIFlags.NoNewline | PropertyGUIFlags.UserInputComponent, new SnmpTrapReceiverChannelList());
            AddProperty("AuthoritativeEngineId", typeof(string), PropertyGUIFlags.None, "00-00-00-00-00");
            AddProperty("ManagerIp", typeof(string), PropertyGUIFlags.None, "");
            AddProperty("ManagerPort", typeof(int), PropertyGUIFlags.None, 162);
            AddProperty("DriverOnOff", typeof(bool), PropertyGUIFlags.None, true);
            AddProperty("LegacyImplementation", typeof(bool), PropertyGUIFlags.None, false);


            _SPOutDebug = SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(String));
            _SPOutAllTraps = SharedProperties.AddSharedProperty(this.GetID, "AllTraps", typeof(string));

            // Accepts either a plain bool or a DataPointBooleanValue from communication and routes
            // it to SPHandler_DriverOnOff.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), acceptedTypesFromCommunication: new[] { typeof(bool), typeof(DataPointBooleanValue) }, receiverDelegate: SPHandler_DriverOnOff);
        }

        #endregion

        #region GetAdditionalInfo

        /// <summary>
        /// Gives "_Source" properties a display name of the base name plus a localized suffix, e.g.
        /// "Ups_Source" becomes "Ups " followed by the suffix; LastIndexOf strips only the final
        /// occurrence. Other names are left unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string SPName, SharedPropertyInfo spinf)
        {
            String sSuffix = "";
            if (SPName.EndsWith("_Source"))
            {
                sSuffix = PDRes.GetString("SnmpTrapReceiver.SPSuffix_Source");

                spinf.DisplayName = SPName.Substring(0, SPName.LastIndexOf("_Source")) + " " + sSuffix;
            }
        }

        #endregion

        #region TriggerValue

        /// <summary>
        /// The base class gets the first chance; if it returns true the local handlers are skipped.
        /// Unknown names fall through and return the base result, false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRetval = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (!bRetval)
            {
                switch (sInternalPropertyName)
                {
                    case "DriverOnOff":
                        return TriggerDriverOnOff(Value, ref ErrorMessage);
                    case "LegacyImplementation":
                        return TriggerLegacy(Value, ref ErrorMessage);
                    case "AuthoritativeEngineId":
                        return TriggerAuthoritativeEngineId(Value, ref ErrorMessage);
                    case "Channels":
                        return TriggerChannels(Value, ref ErrorMessage);
                    case "ManagerIp":
                        return TriggerManagerIp(Value, ref ErrorMessage);
                    case "ManagerPort":
                        return TriggerManagerPort(Value, ref ErrorMessage);
                }
            }

            return bRetval;
        }

        /// <summary>
        /// A non-bool value throws inside the cast, is logged and returned through ErrorMessage
        /// with false. Setting the property does not start or stop the receiver; it is read in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;

                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        public bool TriggerChannels(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // A null or wrongly typed value throws here and is reported through ErrorMessage.
                SnmpTrapReceiverChannelList newChannels = (SnmpTrapReceiverChannelList)Value;
                // The incoming Mib is read before trimming and written onto whatever list
                // _Property_Channels returns afterwards, so the stored channel list ends up
                // carrying it. That write happens even when the trim reported false.
                string oldMib = newChannels.Mib;
                retVal = SetDynamicSharedProperties(newChannels);
                _Property_Channels.Mib = oldMib;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        public bool TriggerManagerPort(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // Convert.ToInt16 limits accepted ports to 32767; e.g. 162 is stored, while 40000
                // throws an OverflowException that is caught and returned as false.
                _Property_LocalPort = Convert.ToInt16(Value);

                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        public bool TriggerLegacy(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_Legacy = (bool)Value;

                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        public bool TriggerAuthoritativeEngineId(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // A null value passes the cast and is stored; any non-string value throws and is
                // reported. The same applies to TriggerManagerIp.
                _Property_AuthoritativeEngineId = (string)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        public bool TriggerManagerIp(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_LocalIP = (string)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }
        #endregion

        #region SharedProperties

        /// <summary>
        /// Values that are not boolean are ignored. A false-to-true change queues InitSnmp and a
        /// true-to-false change queues CleanUp, neither awaited. A repeated value does nothing:
        /// with the driver on, a first false triggers CleanUp and a second false is ignored.
        /// _DriverOn is updated right away, before the queued task runs.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool bDriverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (bDriverOn && !_DriverOn)
                    {
                        Task.Factory.StartNew(() => { InitSnmp(); });
                    }
                    else if (!bDriverOn && _DriverOn)
                    {
                        Task.Factory.StartNew(() => { CleanUp(); });
                    }
                    _DriverOn = bDriverOn;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("SnmpTrapReceiver SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Hands the component id, its shared properties, the new and current channel lists and the
        /// communication facade to the trimmer; any exception is logged and reported as false.
        /// </summary>
        private bool SetDynamicSharedProperties(SnmpTrapReceiverChannelList newList)
        {
            bool retVal = true;
            try
            {
                SnmpTrapReceiverNodeSharedPropertyCandidateListTrimmer.Trim(this.GetID, SharedProperties, newList, _Property_Channels, Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                retVal = false;
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// Links each loaded channel to the SPID of the shared property whose internal name equals
        /// channel.Name; channels without a match keep their previous SPID.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (var channel in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }
        }

        /// <summary>
        /// Takes the stored switch as the starting state, queues InitSnmp when it is on, and
        /// publishes that state without waiting for init to finish.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            _DriverOn = _Property_DriverOnOff;
            if (_DriverOn)
            {
                Task.Factory.StartNew(() => { InitSnmp(); });
            }
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        #region InitDynamicProperties

        /// <summary>
        /// For each channel, a single value gets one property named GetName(); N values get "Name
        /// (1)" to "Name (N)". Every channel also gets a "Name_Source" string. E.g. "Ups" with 3
        /// values yields "Ups (1)", "Ups (2)", "Ups (3)" and "Ups_Source". The trap handler looks
        /// up exactly these names.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (SnmpTrapReceiverChannel channel in _Property_Channels.Values)
            {
                if (channel.NumberOfValues == 1)
                {
                    SharedProperties.AddSharedProperty(this.GetID, channel.GetName(), channel.GetTypeSending());
                    SharedProperties.AddSharedProperty(this.GetID, channel.GetName() + "_Source", typeof(string));
                }
                else
                {
                    for (int i = 1; i <= channel.NumberOfValues; i++)
                    {
                        SharedProperties.AddSharedProperty(this.GetID, channel.GetName() + " (" + i.ToString() + ")", channel.GetTypeSending());
                    }
                    SharedProperties.AddSharedProperty(this.GetID, channel.GetName() + "_Source", typeof(string));
                }
            }
        }

        #endregion

        /// <summary>
        /// Turning on does not start the receiver; that happens in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void TurnOff()
        {
            // CleanUp is queued, not awaited, so base.TurnOff may run before the receiver is
            // closed; SimulationOff and Dispose follow the same pattern.
            Task.Factory.StartNew(() => CleanUp());

            base.TurnOff();
        }

        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return SnmpTrapReceiverConnectionComponentInfoCreator.Create(this, lst);
        }

        #region Methods

        /// <summary>
        /// With an empty IP, it reports the error on the Debug property and returns before any
        /// wrapper is created. Callers run it inside a task and do not read the return value; the
        /// elapsed time is logged as a TickCount difference.
        /// </summary>
        private bool InitSnmp()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            bool retVal = false;

            try
            {
                if (String.IsNullOrEmpty(_Property_LocalIP))
                {
                    PrintDebugMessage("Init Error: No local ip given.", false);
                    return false;
                }

                // The legacy flag selects the Legacy or Pro implementation of the wrapper.
                TrapReceiver = new SnmpTrapReceiverWrapper(_Property_Legacy ? Implementation.Legacy : Implementation.Pro);

                // Handlers are attached before Init, so debug events raised during initialization
                // already reach the Debug property.
                TrapReceiver.OnDebug += TrapReceiver_OnDebug;
                TrapReceiver.OnTrapReceived += TrapReceiver_OnTrapReceived;

                // The init message returned through the out parameter is not used further.
                TrapReceiver.Init(_Property_LocalIP, _Property_LocalPort, _Property_Channels, _Property_AuthoritativeEngineId, out string initMessage);

                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);

                PrintDebugMessage("Init Error: " + ex.Message, true);
            }
            if (retVal)
            {
                PrintDebugMessage("Init done.", false);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
            return retVal;
        }



        #region Status Methods

        private void TrapReceiver_OnDebug(DebugEventArgs Args)
        {
            PrintDebugMessage(Args.Message, false);
        }

        /// <summary>
        /// Every message goes to the Debug shared property; only when trace is set is it also
        /// logged as an error, as for init exceptions, but not for wrapper debug events.
        /// </summary>
        private void PrintDebugMessage(string message, bool trace)
        {
            //Do Debug via shared property:
            _SPOutDebug.SendValue(message);

            if (trace)
            {
                SimpleTrace.Error("Snmp Trap Receiver -> " + message);
            }
        }

        #endregion

        #region TrapReceived

        /// <summary>
        /// Channels are tried in list order, and the first matching channel ends the loop, so later
        /// channels that would match the same trap receive nothing. An exception in one channel is
        /// reported on Debug and the loop moves on to the next channel.
        /// </summary>
        private void TrapReceiver_OnTrapReceived(TrapReceivedEventArgs Args)
        {
            foreach (SnmpTrapReceiverChannel channel in _Property_Channels.Values)
            {
                try
                {
                    // A V1 channel must match version, enterprise OID and, when set, source IP; an
                    // empty SourceIp accepts any sender. The trap number is then compared with the
                    // specific or generic type according to TrapType. E.g. a Generic channel with
                    // number 3 matches GenericType 3 whatever SpecificType is.
                    if (channel.Version == SnmpVersion.V1)
                    {
                        if (Args.Version != channel.Version) continue;
                        if (!String.IsNullOrEmpty(channel.SourceIp) && !channel.SourceIp.Equals(Args.Origin.Address.ToString())) continue;
                        if (channel.V1EnterpriseOid != Args.EnterpriseOid) continue;

                        if ((channel.TrapType == Sydefen.Definitions.SnmpTrapReceiver.TrapTypes.Specific && channel.V1TrapNumber == Args.SpecificType) ||
                            (channel.TrapType == Sydefen.Definitions.SnmpTrapReceiver.TrapTypes.Generic && channel.V1TrapNumber == Args.GenericType))
                        {
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "_Source");
                            if (sp != null)
                            {
                                // V1 sends only the sender's address, while the V2/V3 branch sends
                                // the whole Origin value.
                                sp.SendValue(Args.Origin.Address.ToString());
                            }
                            // A single-value channel needs at least one variable. With none,
                            // control falls to the loop below, where i = 1 exceeds Count and
                            // nothing is sent.
                            if (channel.NumberOfValues == 1 && Args.Variables.Count > 0)
                            {
                                SharedProperty sp1 = SharedProperties.GetSharedPropertyByInternalName(channel.GetName());
                                if (sp1 != null)
                                {
                                    SendValueToSP(Args.Variables[0].ToString(), sp1, channel.Type);
                                }
                            }
                            else
                            {
                                // Variable i-1 goes to "Name (i)". E.g. with 3 slots and 2
                                // variables, (1) and (2) are updated and (3) keeps its old value;
                                // extra variables are ignored.
                                for (int i = 1; i <= channel.NumberOfValues; i++)
                                {
                                    if (i <= Args.Variables.Count)
                                    {
                                        SharedProperty sp2 = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + " (" + i.ToString() + ")");
                                        if (sp2 != null)
                                        {
                                            SendValueToSP(Args.Variables[i - 1].ToString(), sp2, channel.Type);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }
                    else if (channel.Version == SnmpVersion.V2 || channel.Version == SnmpVersion.V3)
                    {
                        if (Args.Version != channel.Version) continue;

                        // V2 and V3 channels match on version and trap OID alone; SourceIp is not
                        // checked here.
                        if (channel.V23ObjectId == Args.TrapOid)
                        {
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "_Source");
                            if (sp != null)
                            {
                                sp.SendValue(Args.Origin.ToString());
                            }
                            if (channel.NumberOfValues == 1)
                            {
                                SharedProperty sp1 = SharedProperties.GetSharedPropertyByInternalName(channel.GetName());
                                if (sp1 != null)
                                {
                                    SendValueToSP(Args.Variables[0].ToString(), sp1, channel.Type);
                                }
                            }
                            else
                            {
                                for (int i = 1; i <= channel.NumberOfValues; i++)
                                {
                                    if (i <= Args.Variables.Count)
                                    {
                                        SharedProperty sp2 = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + " (" + i.ToString() + ")");
                                        if (sp2 != null)
                                        {
                                            SendValueToSP(Args.Variables[i - 1].ToString(), sp2, channel.Type);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    PrintDebugMessage("Trap Process Error: " + ex.Message, false);
                }
            }

            // Pairs each Ids[i] with Variables[i], one per line; "n.a." stands in when there are
            // no variables. The summary then adds the timestamp as yyyyMMdd HHmmss, origin, type
            // and both trap type numbers.
            String sAllVars = "";
            for (int i = 0; i < Args.Variables.Count; i++)
            {
                sAllVars += Args.Ids[i] + " => " + Args.Variables[i] + Environment.NewLine;
            }
            if (sAllVars == "") sAllVars = "n.a.";

            //send sp AllTraps:
            _SPOutAllTraps.SendValue(string.Format("{0}: {1} - {2} (genType={3} / specType={4}) -> {5}",
                                                  Args.TimeStamp.ToString("yyyyMMdd HHmmss"),
                                                  Args.Origin,
                                                  Args.Type,
                                                  Args.GenericType,
                                                  Args.SpecificType,
                                                  sAllVars));

        }

        /// <summary>
        /// Parses the trap value according to the channel type and falls back to the raw string
        /// when parsing fails; e.g. "abc" on an Integer channel is sent as "abc". Integer64 is
        /// parsed as a double. A type with no case leaves sendVal null, and that is what is sent.
        /// </summary>
        private void SendValueToSP(string valueString, SharedProperty sp, SnmpValueTypes type)
        {
            int intValue = -1;
            UInt32 uint32Value = 0;
            UInt64 uint64Value = 0;
            double doubleValue = 0;

            object sendVal = null;

            switch (type)
            {
                case SnmpValueTypes.Integer64:
                    if (Double.TryParse(valueString, out doubleValue))
                    {
                        sendVal = doubleValue;
                    }
                    else
                    {
                        sendVal = valueString;
                    }
                    break;
                case SnmpValueTypes.Unsigned32:
                    if (UInt32.TryParse(valueString, out uint32Value))
                    {
                        sendVal = uint32Value;
                    }
                    else
                    {
                        sendVal = valueString;
                    }
                    break;
                case SnmpValueTypes.Unsigned64:
                    if (UInt64.TryParse(valueString, out uint64Value))
                    {
                        sendVal = uint64Value;
                    }
                    else
                    {
                        sendVal = valueString;
                    }
                    break;
                case SnmpValueTypes.Integer:
                    if (Int32.TryParse(valueString, out intValue))
                    {
                        sendVal = intValue;
                    }
                    else
                    {
                        sendVal = valueString;
                    }
                    break;
                case SnmpValueTypes.String:
                    sendVal = valueString;
                    break;
                // Empty text means true. The integer 1 means true and 2 means false, following the
                // SNMP TruthValue convention. Any other integer skips Boolean.TryParse and leaves
                // result empty, so e.g. "0" is sent as the string "0". Non-numeric text such as
                // "True" goes through Boolean.TryParse.
                case SnmpValueTypes.Boolean:
                    Nullable<bool> result = null;
                    bool boolValue = false;

                    try
                    {
                        if (String.IsNullOrEmpty(valueString))
                        {
                            result = true;
                            boolValue = true;
                        }

                        if (Int32.TryParse(valueString, out intValue))
                        {
                            if (intValue == 2) result = false;
                            else if (intValue == 1) result = true;

                            boolValue = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (!boolValue && Boolean.TryParse(valueString, out Boolean bolResult))
                    {
                        result = bolResult;
                        boolValue = true;
                    }

                    if (!result.HasValue)
                    {
                        sendVal = valueString;
                    }
                    else
                    {
                        sendVal = result;
                    }
                    break;
                default:
                    break;
            }

            sp.SendValue(sendVal);
        }

        #endregion

        #region CleanUp
        /// <summary>
        /// Closes the wrapper if one exists, logs any exception at info level and records the
        /// elapsed time; event handlers stay attached and the field is not cleared.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var start = Environment.TickCount;

            try
            {
                TrapReceiver?.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));

        }
        #endregion

        #endregion

        #region Interface Implementation

        #region IsConnection
        /// <summary>
        /// Marks this component as a connection component, matching the connection data points
        /// returned by GetConnectionDatapoints.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }
        #endregion

        #endregion
    }
}
