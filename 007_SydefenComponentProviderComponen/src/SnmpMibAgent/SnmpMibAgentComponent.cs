/*
 * Runs an SNMP agent component that exposes configured MIB nodes ("channels") as shared properties
 * and forwards incoming values to an SnmpAgentWrapper. InitStaticProperties registers the
 * configuration properties, a Debug output, a driver on/off input and a fixed table of OID prefix
 * names. TriggerValue routes configuration edits to per-property setters. AfterLoad and
 * InitDynamicProperties link channel nodes to shared properties, and the node handler matches by
 * ObjectId. The agent is started on a background task once all components are on, and it is closed
 * by CleanUp on TurnOff, SimulationOff, Dispose or a driver-off value. The _DriverOn flag, shared
 * by these paths, gates whether values reach the agent.
 */
using System;
using System.Collections.Generic;
using System.Management.Instrumentation;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Snmp;
using Sydefen.ComponentModel.Facade;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Comparer;

namespace Sydefen.ComponentProvider.Components.SnmpMibAgent
{
    public class SnmpMibAgentComponent : SydefenComponent
    {
        /// <summary>
        /// Each _Property_ accessor reads or writes a value registered under a string key in
        /// InitStaticProperties, and the cast must match the type registered there. Note that the
        /// key for the decimal-separator flag is spelled "UseComaAsDecimalSeperator" and must be
        /// used exactly.
        /// </summary>
        public bool _Property_DriverOnOff  
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public SnmpMibNodeList _Property_Channels
        {
            get { return (SnmpMibNodeList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public string _Property_AgentIp
        {
            get { return (string)GetValue("AgentIp"); }
            set { SetValue("AgentIp", value); }
        }

        public ushort _Property_AgentPort
        {
            get { return (ushort)GetValue("AgentPort"); }
            set { SetValue("AgentPort", value); }
        }

        public SnmpVersionAndSecurityInfo _Property_VersionandSecurity
        {
            get { return (SnmpVersionAndSecurityInfo)GetValue("VersionAndSecurity"); }
            set { SetValue("VersionAndSecurity", value); }
        }

        public MibModuleIdentity _Property_Identity
        {
            get { return (MibModuleIdentity)GetValue("Identity"); }
            set { SetValue("Identity", value); }
        }

        public bool _Property_LegacyImplementation
        {
            get { return (bool)GetValue("LegacyImplementation"); }
            set { SetValue("LegacyImplementation", value); }
        }

        public bool _Property_ManagerAdds0ToOid
        {
            get { return (bool)GetValue("ManagerAddsTrailingZeroToOid"); }
            set { SetValue("ManagerAddsTrailingZeroToOid", value); }
        }

        public bool _Property_UseComaAsDecimalSeparator
        {
            get { return (bool)GetValue("UseComaAsDecimalSeperator"); }
            set { SetValue("UseComaAsDecimalSeperator", value); }
        }

        /// <summary>
        /// Is null until InitSnmpAgent runs, and is set back to null by CleanUp.
        /// </summary>
        private SnmpAgentWrapper _SnmpAgent;

        private System.Timers.Timer  _HeartbeatTimer;
        private volatile bool _StopRequestedHeartbeatTimer;
        private volatile bool _HeartbeatTimerRunning;

        private SharedProperty _SPOutDebug;

        private SharedProperty _SPInOutDriverOnOff;
        /// <summary>
        /// Runtime on/off state, separate from the DriverOnOff configuration property. It is seeded
        /// from that property at startup and afterwards changed only by SPHandler_DriverOnOff.
        /// </summary>
        private bool _DriverOn = true;

        /// <summary>
        /// Maps OID strings to symbolic names. ReplaceSubIdByName uses it to build display names
        /// such as "iso.org.dod..." for shared properties.
        /// </summary>
        private Dictionary<string, string> _oidNameTranslations = new Dictionary<string, string>();

        #region Properties

        /// <summary>
        /// Init the properties that are static = the propertyname is fixed
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Registers each configurable property with its type, a flag value and its default;
            // for example, the agent port defaults to 161.
            AddProperty("Channels", typeof(SnmpMibNodeList), 0x0008, new SnmpMibNodeList());
            AddProperty("AgentIp", typeof(string), 0x0000,  "");
            AddProperty("AgentPort", typeof(ushort), 0x0000, (ushort)161);
            AddProperty("VersionAndSecurity", typeof(SnmpVersionAndSecurityInfo), 0x0000, new SnmpVersionAndSecurityInfo());
            AddProperty("Identity", typeof(MibModuleIdentity), 0x0000, new MibModuleIdentity());
            AddProperty("LegacyImplementation", typeof(bool), 0x0000, false);
            AddProperty("DriverOnOff", typeof(bool), 0x0000, true);
            AddProperty("ManagerAddsTrailingZeroToOid", typeof(bool), 0x0000, false);
            AddProperty("UseComaAsDecimalSeperator", typeof(bool), 0x0000, false);


            // Debug receives status text from InitSnmpAgent and the agent's debug events.
            // SpDriverOnOff accepts bool or DataPointBooleanValue and is handled by
            // SPHandler_DriverOnOff.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                                     SPHandler_DriverOnOff);

            // Copies the current identity and SNMP version into the channel list so the list
            // carries them before anything loads or edits it.
            _Property_Channels.Identity = _Property_Identity;
            _Property_Channels.Version = _Property_VersionandSecurity.Version;

            // The standard prefixes are entered first. Because later additions check ContainsKey,
            // a channel whose ObjectId equals one of these prefixes keeps the standard name.
            _oidNameTranslations.Add("1.3.6.1.4.1", "enterprises");
            _oidNameTranslations.Add("1.3.6.1.4", "private");
            _oidNameTranslations.Add("1.3.6.1", "internet");
            _oidNameTranslations.Add("1.3.6", "dod");
            _oidNameTranslations.Add("1.3", "org");
            _oidNameTranslations.Add("1", "iso");

        }

        /// <summary>
        /// Sydefen is trying to change a value of the properties
        /// </summary>
        /// <param name="sInternalPropertyName">the name of the poperty</param>
        /// <param name="Value">the new value</param>
        /// <param name="ErrorMessage">if the function fails, put the error here</param>
        /// <returns>true if it worked fine</returns>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class handles the properties it knows. Only when it returns false is the
            // name dispatched here, and an unknown name leaves the result false.
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (!bRetVal)
            {
                switch (sInternalPropertyName)
                {
                    case "ManagerAddsTrailingZeroToOid":
                        bRetVal = TriggerManagerAddsTrailingZeroToOid(Value, ref ErrorMessage);
                        break;
                    case "DriverOnOff":
                        bRetVal = TriggerDriverOnOff(Value, ref ErrorMessage);
                        break;
                    case "Channels":
                        bRetVal = TriggerChannels(Value, ref ErrorMessage);                    
                        break;
                    case "VersionAndSecurity":
                        bRetVal = TriggerSnmpVersion(Value, ref ErrorMessage); 
                        break;
                    case "LegacyImplementation":
                        bRetVal = TriggerLegacy(Value, ref ErrorMessage);
                        break;
                    case "AgentPort":
                        bRetVal = TriggerAgentPort(Value, ref ErrorMessage);
                        break;
                    case "AgentIp":
                        bRetVal = TriggerAgentIp(Value, ref ErrorMessage);
                        break;
                    case "Identity":
                        bRetVal = TriggerIdentity(Value, ref ErrorMessage);
                        break;
                    case "UseComaAsDecimalSeperator":
                        bRetVal = TriggerUseComaAsDecimalSeparator(Value, ref ErrorMessage);
                        break;
                    default:
                        break;
                }
            }
             
            return bRetVal;
        }

        /// <summary>
        /// Like the other Trigger methods: it casts and stores the value, returns true, and on a
        /// failed cast logs the exception and returns its message through ErrorMessage.
        /// </summary>
        public bool TriggerUseComaAsDecimalSeparator(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                _Property_UseComaAsDecimalSeparator = (bool)Value;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        public bool TriggerManagerAddsTrailingZeroToOid(object Value, ref string ErrorMessage)
        {	
            bool bRetVal = false;
            try
            {
                _Property_ManagerAdds0ToOid = (bool)Value;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        private bool TriggerChannels(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                SnmpMibNodeList mibs = (SnmpMibNodeList)Value;

                // The incoming list's Mibs mapping is read before trimming so it can be written
                // back to the current channel list afterwards.
                Dictionary<string, string> tmpDict = mibs.Mibs;

                _Property_Channels.Identity = _Property_Identity;
                _Property_Channels.Version = _Property_VersionandSecurity.Version;

                // The result of this method is the trimmer's outcome. Because
                // SetDynamicSharedProperties catches its own exceptions, a failed trim returns
                // false without setting ErrorMessage.
                bRetVal = SetDynamicSharedProperties(mibs);

                foreach (var node in _Property_Channels.Values)
                {
                    // Records each channel's name under its ObjectId unless that OID already has a
                    // name, so the first name seen for an OID is kept.
                    if (!this._oidNameTranslations.ContainsKey(node.ObjectId))
                    {
                        _oidNameTranslations.Add(node.ObjectId, node.Name);
                    }
                }

                // Identity, version and the incoming Mibs are applied again after the trim, so the
                // channel list ends up carrying them.
                _Property_Channels.Identity = _Property_Identity;
                _Property_Channels.Version = _Property_VersionandSecurity.Version;
                _Property_Channels.Mibs = tmpDict;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        private bool TriggerIdentity(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {	
                _Property_Identity = (MibModuleIdentity)Value;
                // Identity is kept in two places, the property and the channel list, so both are
                // updated together.
                _Property_Channels.Identity = _Property_Identity;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        private bool SetDynamicSharedProperties(SnmpMibNodeList newList)
        {
            bool bRetVal = true;

            SnmpMibNodeList tmpChannels = newList;
            try
            {	
                // Reconciles the dynamic shared properties between the incoming node list and the
                // current channels, wiring new ones to SPHandler_UpdateNodeContent. Any exception
                // is logged and turned into a false result.
                SnmpMibAgentNodeSharedPropertyCandidateListTrimmer.Trim(GetID,
															 SharedProperties,
															 SPHandler_UpdateNodeContent,
															 newList,
															 _Property_Channels,
                                                             ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bRetVal = false;
            }

            return bRetVal;
        }

        public bool TriggerAgentIp(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_AgentIp = (string)Value;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        public bool TriggerLegacy(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_LegacyImplementation = (bool)Value;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        public bool TriggerAgentPort(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_AgentPort = (ushort)Value;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }

        public bool TriggerSnmpVersion(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_VersionandSecurity = (SnmpVersionAndSecurityInfo)Value;
                // As with Identity, the channel list keeps its own copy of the SNMP version, which
                // must follow the property.
                _Property_Channels.Version = _Property_VersionandSecurity.Version;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRetVal;
        }
        #endregion

        #region Fix-Properties
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (SnmpMibNode node in _Property_Channels.Values)
            {
                // Matches shared properties to nodes by node Name and copies each found SPID onto
                // its node. Nodes without a match keep their existing SPID.
                SharedProperty sp =  SharedProperties.GetSharedPropertyByInternalName(node.Name);
                if (sp != null)
                {
                    node.SPID = sp.SPID;
                }
            }
            // Rebuilds the OID-to-name entries from the loaded channels; the ContainsKey guard
            // keeps existing names.
            foreach (var node in _Property_Channels.Values)
            {
                if (!this._oidNameTranslations.ContainsKey(node.ObjectId))
                {
                    _oidNameTranslations.Add(node.ObjectId, node.Name);
                }
            }
            _Property_Channels.Identity = _Property_Identity;
            _Property_Channels.Version = _Property_VersionandSecurity.Version;
        }
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // The runtime flag is seeded from the configured DriverOnOff value. The agent is
            // started only when that value is true, and the resulting state is published on
            // SpDriverOnOff in either case.
            _DriverOn = _Property_DriverOnOff;

			if (_DriverOn)
			{ 
                // InitSnmpAgent runs on a separate task, so this method returns before the agent
                // is initialised, and the returned success flag is not observed here.
                Task.Factory.StartNew(() => InitSnmpAgent());
			}

            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (SnmpMibNode channel in _Property_Channels.Values)
            {
                // One shared property is registered per channel, named by its ObjectId. Undefined
                // and ListOfProperties channels get none. SPHandler_UpdateNodeContent relies on
                // that name to find the node again.
                if ((channel.Type != SnmpValueTypes.Undefined) && (channel.Type != SnmpValueTypes.ListOfProperties))
                {
                    SharedProperties.AddSharedProperty(GetID, channel.ObjectId, null, channel.GetTypeReceiving(),
                                                        SPHandler_UpdateNodeContent);
                }
            }
        }

        /// <summary>
        /// Called when the driver should turn its corresponding interface ON
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();


        }

        /// <summary>
        /// Called when the driver should turn it's corresponding interface OFF
        /// </summary>
        public override void TurnOff()
        {
            // CleanUp is queued on a task before the base call, so the agent may still be closing
            // after this method returns. SimulationOff and Dispose follow the same pattern.
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Called by Sydefen to free all ressources allocated by the component object
        /// </summary>
        /// <remarks>After this call the component object wont be used anymore.</remarks>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {


            // A null or empty name, or no info object to fill, leaves everything unchanged.
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Turns the OID into a dotted symbolic path. For example, "1.3.6.1.4.1.99.5", with no
            // channel names for its last two parts, becomes
            // "iso.org.dod.internet.private.enterprises.99.5".
            string dispName = ReplaceSubIdByName(spName, "");

            string internet = "1.3.6.1.4.1";
            int internetLength = internet.Length;
            string enterprises = "enterprises";
            // When the result still starts with the numeric enterprises prefix, that prefix is
            // swapped for its name. Substring keeps the leading dot, so "1.3.6.1.4.1.99" becomes
            // "enterprises.99".
            if (dispName.StartsWith(internet))
            {
                dispName = enterprises + dispName.Substring(internetLength, dispName.Length - internetLength);
            }

            // Dots are shown as '#' ("enterprises.99" becomes "enterprises#99"). The name is also
            // written back to the live shared property when one exists and the name is not empty.
            spinf.DisplayName = dispName.Replace(".", "#");
            if (sp != null)
                if (!String.IsNullOrEmpty(spinf.DisplayName))
                { 
                    sp.DisplayName = spinf.DisplayName;
                }
        }

         
        /// <summary>
        /// Works recursively from the last sub-identifier towards the root, prepending one part per
        /// level. Each level uses the translated name when the whole prefix is in the table, and
        /// otherwise the numeric sub-identifier. Recursion continues past a translated level, so
        /// each ancestor still contributes its own part. An OID without a dot is a single level and
        /// ends the recursion.
        /// </summary>
        private string ReplaceSubIdByName(string oid, string replacement)
        {
            int pos = oid.LastIndexOf('.');
            string remain;
            if (pos != -1)
            {
                remain = oid.Substring(0, pos);
            }
            else
                remain = "";


            if (_oidNameTranslations.ContainsKey(oid))
            {
                // The replacement argument accumulates the already converted tail. An empty value
                // means this is the first, deepest level, so no dot is added.
                if (replacement == "")
                {
                    replacement = _oidNameTranslations[oid];
                }
                else
                {
                    replacement = _oidNameTranslations[oid] + "." + replacement;
                }
            }
            else
            {
                string change = oid;
                if (pos != -1)
                {
                    // Takes only the text after the last dot, so "1.3.6.1.4.1.99" contributes
                    // "99".
                    change = oid.Substring(pos+1, oid.Length-pos-1);
                }
                if (replacement == "")
                {
                    replacement = change;
                }
                else
                {
                    replacement = change + "." + replacement;
                }
            }
            if (remain != "")
            {
                replacement = ReplaceSubIdByName(remain, replacement);
            }
            return replacement;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return SnmpMibAgentConnectionComponentInfoCreator.Create(this, lst);
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Values that are not boolean are ignored. A task is started only on a real
                // transition, so repeating the same value neither restarts nor re-closes the
                // agent.
                if (SydefenValueChecker.IsBoolean(value) == true)
                {
                    bool turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (turnOn == true)
                    {
                        if (_DriverOn == false)
                        {
                            Task.Factory.StartNew(() => InitSnmpAgent());
                        }
                    }
                    else
                    {
                        if (_DriverOn == true)
                        {
                            Task.Factory.StartNew(() => CleanUp());
                        }
                    }

                    // The flag is updated right away, while start or stop runs on its task, so
                    // SPHandler_UpdateNodeContent follows the new state at once.
                    _DriverOn = turnOn;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("SnmpAgent SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        private void SPHandler_UpdateNodeContent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            // While the driver is off, incoming values are dropped, not stored on any node.
            if (_DriverOn == false)
                return;

            foreach(SnmpMibNode node in _Property_Channels.Values)
            {
                // Finds the node whose ObjectId equals the shared property's name, as registered
                // in InitDynamicProperties. Only the first match is handled, because of the break
                // below.
                if (sharedProperty.Name == node.ObjectId)
                {
                    try
                    {
                        // LastValue is replaced only when the value passes the check for the
                        // node's type. Types not listed here, and values that fail the check,
                        // leave LastValue as it was.
                        switch (node.Type)
                        {
                            case SnmpValueTypes.BasicBoolean:
                                if (SydefenValueChecker.IsBoolean(value) == true)
                                {
                                    node.LastValue = (object)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                                }
                                break;
                            case SnmpValueTypes.BasicDouble:
                                if (SydefenValueChecker.IsFloat(value) == true)
                                {
                                    node.LastValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                                }
                                break;
                            case SnmpValueTypes.BasicInt32:
                                if (SydefenValueChecker.IsNumeric(value) == true)
                                {
                                    node.LastValue = SydefenValueConverter.ConvertToInt32(value);
                                }
                                break;
                            case SnmpValueTypes.BasicString:
                                if (SydefenValueChecker.IsString(value) == true)
                                {
                                    node.LastValue = SydefenValueConverter.ConvertToStringDotNetType(value); ;
                                }
                                break;
                            case SnmpValueTypes.BasicUInt32:
                                if (SydefenValueChecker.IsInteger(value) == true)
                                {
                                    node.LastValue = (object)Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                                }
                                break;
                            case SnmpValueTypes.BasicUInt64:
                                if (SydefenValueChecker.IsInteger(value) == true)
                                {
                                    node.LastValue = (object)Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                                }
                                break;
                        }
                        // The agent still receives the raw incoming value whether or not LastValue
                        // changed. Any exception, including one from the conversions, is logged
                        // and the value is dropped.
                        _SnmpAgent.Update(node, value);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                    break;
                }
            }
        }

        #endregion Fix-Properties

        #region Driver
        private void CleanUp()
        {            
            SimpleTrace.Info("Component CleanUp started: " + Name);

            // TickCount gives the elapsed milliseconds reported in the final trace line.
            int timestamp = Environment.TickCount;
             
            try
            {
                if (_SnmpAgent != null)
                {
                    // The reference is cleared after Close so a later InitSnmpAgent creates a
                    // fresh wrapper. An exception from Close is only traced, and clearing is then
                    // skipped.
                    _SnmpAgent.Close();
                    _SnmpAgent = null;
                } 
            }
            catch(Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info( String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount-timestamp ) ) ;

        }

		/// <summary>
		/// Init
		/// </summary>
        private bool InitSnmpAgent()
        {
            SimpleTrace.Info("Component Init started: " + Name);

            int timestamp = Environment.TickCount;

            bool bRetVal = false;

            try
            {
                string version, solution, project;
                string projectInfoString = GetProjectInfo(out version, out solution, out project);

                Sydefen.ComponentUtils.Snmp.ProjectInfo projectInfo = new Sydefen.ComponentUtils.Snmp.ProjectInfo(projectInfoString, version, solution, project);

                // The LegacyImplementation flag selects the agent back end: NetSnmp when true,
                // Lextm otherwise. The wrapper receives the live channel list and the version and
                // security settings.
                _SnmpAgent = new SnmpAgentWrapper(_Property_LegacyImplementation == true ? Implementation.NetSnmp : Implementation.Lextm,
                                                    _Property_Channels, _Property_VersionandSecurity);

                // Handlers are attached before Init so that debug messages raised during
                // initialisation already reach the Debug output.
                _SnmpAgent.OnDebug += _SnmpAgent_OnDebug;
                _SnmpAgent.OnUpdateSp += _SnmpAgent_OnUpdateSp;

                string message;
                // Passes the configured address and port, two empty strings, the project info and
                // the manager-specific settings. The message output is not used further.
                bRetVal = _SnmpAgent.Init(_Property_AgentIp, _Property_AgentPort, "", "", projectInfo, new Settings()
                    {
                        ManagerAdds0ToOid = _Property_ManagerAdds0ToOid,
                        UseComaAsDecimalSeparator = _Property_UseComaAsDecimalSeparator
                    },
                                            out message);


            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            // The outcome is reported on the Debug output; an exception before Init completes also
            // counts as failure.
            if (bRetVal)
                _SPOutDebug.SendValue("Init done.");
            else
                _SPOutDebug.SendValue("Init failed.");


            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - timestamp));

            return bRetVal;

        }

        void _SnmpAgent_OnUpdateSp(UpdatespEventArgs Args)
        {
            // Agent requests to update a shared property are answered only with a fixed text on
            // the Debug output.
            _SPOutDebug.SendValue("_SnmpAgent_OnUpdateSp .- not implemented yet");            
        }

        void _SnmpAgent_OnDebug(DebugEventArgs Args)
        {
            _SPOutDebug.SendValue((object)Args.Message);
        }
        private string GetProjectInfo(out string version, out string solution, out string project)
        {
            // Collects the solution's version and name and the active project's name for the
            // agent's project info. The project name stays empty when no project's ID matches the
            // active one.
            SolutionInfo sinf = ComponentModelFacade.Singleton.SolutionInfo;

            version = sinf.CurrentVersion;
            solution = sinf.Name;

            List<Sydefen.Definitions.Info.ProjectInfo> projects = sinf.Projects; 
            PPCID activeProject = ComponentModelFacade.Singleton.GetActiveProject();

            string sProject = "";

            foreach (Sydefen.Definitions.Info.ProjectInfo pInfo in projects)
            { 
                if (pInfo.ID == activeProject)
                {
                    sProject = pInfo.Name;
                    break;
                }
            }

            project = sProject;

            // Combines the version, solution name and project name into one descriptive text.
            return "Sample Software GmbH - Eisbär SCADA v" + version + " - Solution=" + sinf.Name + "; Project=" + sProject; 
        }
        #endregion

        public override bool IsConnection()
        {
            return true;
        }
    }
}
