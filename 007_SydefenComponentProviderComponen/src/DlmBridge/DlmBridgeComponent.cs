/*
 * Connects one station to a load-management exchange that runs over the DlmConnection shared
 * property, which carries DlmBridgeData messages in both directions. On start, on a driver
 * switch-on or on a station-name change, the component sends a Subscription message tagged with
 * its station name. On turn-off, dispose, simulation off or a driver switch-off, it sends an
 * UnSubscription for the name held in the StationName field. Incoming messages from other senders
 * that match the station name are dispatched by DataKey, and for per-phase keys by Phase, into
 * output shared properties. Writes to CurrentMax, CurrentMin, CurrentBackup and Lock become
 * outgoing request messages, and the station name persists through the runtime configuration
 * store.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Common.Enums;
using Sydefen.Definitions.Common.HelperClasses;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Resources.Global;
using Sydefen.Utils.Conversion;
using System.Net.Sockets;

using Sydefen.Utils.ConfigDBManager;

namespace Sydefen.ComponentProvider.Components.DlmBridge
{
    /// <summary>
    /// Implements IDataConfigAccess so the host can hand in a ConfigDbAccessManager; every value it
    /// reads or writes there is keyed by this instance's AutoIncrementID.
    /// </summary>
    public class DlmBridgeComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Starts true, but AfterLoad and TurnOn overwrite it from the DriverOnOff property. The
        /// DriverOnOff shared-property handler compares against it so that it acts only on a real
        /// on/off transition.
        /// </summary>
        private bool DriverActivated = true;
        /// <summary>
        /// Set false by InitDlmBridge and true by CleanUp.
        /// </summary>
        private bool StopRequested;
        /// <summary>
        /// Set through the DebugVerbose shared property; while it is false, PrintMessageToDebugSp
        /// drops messages flagged verboseOnly.
        /// </summary>
        private bool Verbose;

        private bool? _lastResult = null;
        #region Shared properties


        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;
        SharedProperty _spInOutDriverOnOff;

        /// <summary>
        /// The two-way channel: this component sends DlmBridgeData on it, and SpHandler_DLM
        /// receives the DlmBridgeData of other participants through it.
        /// </summary>
        SharedProperty _spDlm;

        SharedProperty _spStationName;

        SharedProperty _spOut_AtLeastOneChargingTotal;
        SharedProperty _spOut_AtLeastOneChargingLocale;
        SharedProperty _spOut_NumberOfChargingChargepointsTotal;
        SharedProperty _spOut_NumberOfChargingChargepointsLocale;
        SharedProperty _spOut_Enabled;
        /// <summary>
        /// These four InOut properties act as inputs whose writes become request messages in
        /// SpHandler_RequestTrigger. They are also filled with stored values when RequestStore
        /// messages arrive for this station.
        /// </summary>
        SharedProperty _spInOut_MaxCurrent;
        SharedProperty _spInOut_MinCurrent;
        SharedProperty _spInOut_BackupCurrent;
        SharedProperty _spInOut_Lock;
        SharedProperty _spOut_AssignedCurrent;
        SharedProperty _spOut_CurrentUsedMax;
        /// <summary>
        /// Each per-phase array holds phases L1, L2 and L3 at indices 0, 1 and 2, so an incoming
        /// Phase value is reduced by one to index it.
        /// </summary>
        SharedProperty[] _spOut_CurrentUnused = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentFree = new SharedProperty[3];
        SharedProperty _spOut_CurrentUnusedMin;
        SharedProperty _spOut_CurrentFreeMin;
        SharedProperty[] _spOut_Meassured = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentOutChargeLocale = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentOutChargeTotal = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentOutOtherLocale = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentOutOtherTotal = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentOutTotal = new SharedProperty[3];
        SharedProperty[] _spOut_CurrentOutSupply = new SharedProperty[3];
        #endregion



        /// <summary>
        /// Null until the host calls ConnectToRTConfigDataStore. ConfigValuesStore skips writes
        /// while it is null, whereas ConfigValuesLoad requires it to be set.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;

        /// <summary>
        /// Holds the station name that the current subscription was sent for. SendUnSubscription
        /// reads this field rather than the property, so it must still hold the old name whenever
        /// an unsubscription goes out.
        /// </summary>
        private string StationName;

        #region Properties

        /// <summary>
        /// name of station
        /// </summary>
        public string _Property_StationName
        {
            // Backed by the component's property store under the key StationName, which
            // InitStaticProperties registers with the default t.b.d.
            get => (string)GetValue("StationName");
            set => SetValue("StationName", value);
        }

        /// <summary>
        /// switches the driver on or off
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get => (bool)GetValue("DriverOnOff");
            set => SetValue("DriverOnOff", value);
        }

        #endregion
        #region Configuration data store

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Keyed by AutoIncrementID, so each component instance reads only its own entries in
            // the shared store.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            // Without a store the write is silently skipped, so a station-name change still takes
            // effect for the running session but is not persisted.
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }
        #endregion
        /// <summary>
        /// Returns a complete list of property names of this component. 
        /// </summary>
        /// <returns></returns>
        public StringList GetPropertyNames()
        {
            // Lists only StationName; DriverOnOff is not part of this list.
            StringList sl = new StringList();
            sl.Add("StationName");
            return (sl);
        }

        #region Static props
        /// <summary>
        /// Initialisierung der statischen Property-Attribute.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            
            AddProperty("StationName", typeof(string), 0, "t.b.d.");

            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Registered with DataPointBooleanValue as its value type, while accepting plain bool
            // or DataPointBooleanValue writes; each write is handled by SPHandler_DriverOnOff.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff",
                                                                    typeof(DataPointBooleanValue),
                                                                    new[]
                                                                    {
                                                                        typeof (bool),
                                                                        typeof (DataPointBooleanValue)
                                                                    },
                                                                        SPHandler_DriverOnOff,
                                                                        null,
                                                                        true);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true);
            _spOut_Enabled = SharedProperties.AddSharedProperty(GetID, "Enabled", typeof(Boolean), null, true);
            _spOut_AtLeastOneChargingTotal = SharedProperties.AddSharedProperty(GetID, "AtLeastOneChargingTotal", typeof(Boolean), null, true);
            _spOut_AtLeastOneChargingLocale = SharedProperties.AddSharedProperty(GetID, "AtLeastOneCharging", typeof(Boolean), null, true);
            _spOut_NumberOfChargingChargepointsTotal = SharedProperties.AddSharedProperty(GetID, "NumberOfChargingChargepointsTotal", typeof(int), null, true);
            _spOut_NumberOfChargingChargepointsLocale = SharedProperties.AddSharedProperty(GetID, "NumberOfChargingChargepoints", typeof(int), null, true);
            // DlmConnection accepts only DlmBridgeData, and every incoming value is routed to
            // SpHandler_DLM.
            _spDlm = SharedProperties.AddSharedProperty(GetID, "DlmConnection", typeof(DlmBridgeData), new[] { typeof(DlmBridgeData) }, SpHandler_DLM, null, true);
            _spStationName = SharedProperties.AddSharedProperty(GetID, "SpStationName", typeof(string), new[] { typeof(string) }, SpHandler_StationName, null, true);
            // All four request inputs share SpHandler_RequestTrigger, which tells them apart by
            // comparing the sharedProperty reference against these fields.
            _spInOut_MaxCurrent = SharedProperties.AddSharedProperty(GetID, "CurrentMax", typeof(double), new[] { typeof(double) }, SpHandler_RequestTrigger, null, true);
            _spInOut_MinCurrent = SharedProperties.AddSharedProperty(GetID, "CurrentMin", typeof(double), new[] { typeof(double) }, SpHandler_RequestTrigger, null, true);
            _spInOut_BackupCurrent = SharedProperties.AddSharedProperty(GetID, "CurrentBackup", typeof(double), new[] { typeof(double) }, SpHandler_RequestTrigger, null, true);
            _spInOut_Lock = SharedProperties.AddSharedProperty(GetID, "Lock", typeof(bool), new[] { typeof(bool) }, SpHandler_RequestTrigger, null, true);
            _spOut_AssignedCurrent = SharedProperties.AddSharedProperty(GetID, "CurrentAssigned", typeof(double), null, true);
            _spOut_CurrentUsedMax = SharedProperties.AddSharedProperty(GetID, "CurrentUsedMax", typeof(double), null, true);
            _spOut_CurrentUnusedMin = SharedProperties.AddSharedProperty(GetID, "CurrentUnusedMin", typeof(double), null, true);
            _spOut_CurrentFreeMin = SharedProperties.AddSharedProperty(GetID, "CurrentFreeMin", typeof(double), null, true);

            // Builds one name per phase for each kind; for example, i = 2 yields CurrentFree (L2),
            // which is stored at index 1, so each slot matches its phase minus one.
            for (int i = 1; i <= 3; i++)
            {
                _spOut_CurrentFree[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentFree"} (L{i})", typeof(double), null, true);
                _spOut_CurrentUnused[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentUnused"} (L{i})", typeof(double), null, true);
                _spOut_Meassured[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentMeassured"} (L{i})", typeof(double), null, true);
                _spOut_CurrentOutChargeLocale[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentCharge"} (L{i})", typeof(double), null, true);
                _spOut_CurrentOutChargeTotal[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentChargeTotal"} (L{i})", typeof(double), null, true);
                _spOut_CurrentOutOtherLocale[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentOther"} (L{i})", typeof(double), null, true);
                _spOut_CurrentOutOtherTotal[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentOtherTotal"} (L{i})", typeof(double), null, true);
                _spOut_CurrentOutTotal[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"Current"} (L{i})", typeof(double), null, true);
                _spOut_CurrentOutSupply[i - 1] = SharedProperties.AddSharedProperty(GetID, $"{"CurrentSupply"} (L{i})", typeof(double), null, true);
            }
        }
        #endregion
        #region SendValuesAfterAllComponentsAreTurnedOn
        /// <summary>
        /// Sendet Werte, nachdem alle Komponenten initialisiert worden sind
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Captures the name used by the subscription below, so that a later unsubscription
            // from CleanUp addresses the same station.
            StationName = _Property_StationName;
            if (DriverActivated)
            {
                // The subscription is sent on a background task, and the values below are
                // published without waiting for it.
                Task.Factory.StartNew(() => InitDlmBridge());
            }

            // Publishes the effective driver state so that the shared property reflects the
            // setting loaded in AfterLoad.
            _spInOutDriverOnOff?.SendValue(new DataPointBooleanValue(DriverActivated));

            _spStationName?.SendValue(_Property_StationName);
        }
        #endregion
        #region GetAdditionalInfo
        /// <summary>
        /// übermittelt Zusatzinformationen von Properties 
        /// </summary>
        /// <param name="spName">internal property name</param>
        /// <param name="spinf"></param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name, or missing info, leaves everything unchanged.
            if(string.IsNullOrEmpty(spName) || spinf==null )
                return;
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                // Only a non-empty display name overrides the current one. Unknown internal names
                // are ignored, because the lookup returns null for them.
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                    sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Replaces everything after the last underscore with # followed by a resource text looked
        /// up by resKeySuffix; for example, Load_3 becomes Load# plus that text. When the text is
        /// empty, the name comes back unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string sRet;
            try
            {
                // With no underscore, pos is -1 and Substring throws; the catch traces the
                // exception and returns spName unchanged.
                int pos = spName.LastIndexOf("_", StringComparison.Ordinal);
                sRet = spName.Substring(0, pos)+"#";
                string sSuffix = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(sSuffix))
                {
                    sRet += sSuffix;
                }
                else
                {
                    sRet = spName;
                }

            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                sRet = spName;
            }
            return sRet;
        }
        #endregion
        #region SimulationOff
        public override void SimulationOff()
        {
            // CleanUp runs on a separate task, so the base shutdown proceeds without waiting for
            // the unsubscription to be sent.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        private void CleanUp()
        {
            Sydefen.Definitions.SimpleTrace.Info("Component CleanUp started: " + Name);
            // Environment.TickCount counts milliseconds, so the difference taken below gives the
            // elapsed clean-up time for the trace.
            int startTime = Environment.TickCount;
            try
            {
                StopRequested = true;

                // Sends the UnSubscription for the StationName field. An exception here is only
                // traced, and the completion trace and Debug message are still written.
                SendUnSubscription();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            Sydefen.Definitions.SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
            PrintMessageToDebugSp("Clean up done.", false, false);
        }
        #endregion
        #region InitDynamicProperties
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

        }
        #endregion
        #region AfterLoad
        public override void AfterLoad()
        {
            base.AfterLoad();

            // The stored value is used only if it is exactly a string; otherwise the property
            // keeps its default or previously set value.
            var loadedStationName = ConfigValuesLoad("StationName");
            if (loadedStationName != null && loadedStationName.GetType() == typeof(string))
                _Property_StationName = loadedStationName as string;
            // The driver state comes from the static property, not from the DriverOnOff shared
            // property.
            DriverActivated = _Property_DriverOnOff;

            RuntimeValuesLoad();
        }
        #endregion
        #region Dispose
        public override void Dispose()
        {
            // As in TurnOff and SimulationOff, the unsubscription is sent asynchronously while
            // disposal continues.
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }
        #endregion
        #region TurnOn / TurnOff
        public override void TurnOn()
        {
            base.TurnOn();
            // Refreshes the flag from the property so that SendValuesAfterAllComponentsAreTurnedOn
            // decides on subscribing from the current setting.
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => CleanUp());

            base.TurnOff();
        }
        #endregion
        #region TriggerValue
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance to handle the write. Only names it rejects
            // reach the two handlers below, and any other name returns false.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ret)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "StationName")
                {
                    ret = TriggerStationName(value, ref errorMessage);
                }
            }

            return (ret);
        }

        private bool TriggerStationName(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // Updates only the property. The StationName field, the subscriptions and the
                // config store are changed only on the SpHandler_StationName path.
                _Property_StationName = Convert.ToString(Value);
                ret = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                // Conversion failures are reported through ErrorMessage and return false instead
                // of propagating.
                ErrorMessage = e.Message;
            }
            return ret;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // Convert.ToBoolean accepts bool, numbers and the texts True or False; other text
                // throws and lands in the catch.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // Records the setting only; unlike SPHandler_DriverOnOff, this path starts neither
                // InitDlmBridge nor CleanUp.
                DriverActivated = _Property_DriverOnOff;
                ret = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return (ret);
        }
        #endregion
        #region SPHandler
        /// <summary>
        /// fügt die neue Schnittstelle mit der Config-Software hinzu
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values are ignored, and Verbose keeps its previous state.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newDriverStatus = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Acts only on a transition: on after off subscribes, off after on unsubscribes,
                // and a repeated value merely rewrites the flag.
                if (newDriverStatus && !DriverActivated)
                {
                    Task.Factory.StartNew(() => InitDlmBridge());
                }
                else if (!newDriverStatus && DriverActivated)
                {
                    Task.Factory.StartNew(() => CleanUp());
                }

                // Updated after the comparisons, so the next write is compared against this value;
                // the static DriverOnOff property is not changed here.
                DriverActivated = newDriverStatus;
            }
        }
        private void SpHandler_DLM(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            DlmBridgeData dlmData = null;
            try
            {
                // A value of another type throws InvalidCastException, which is traced. A null
                // value leaves dlmData null, and the message is dropped.
                dlmData = (DlmBridgeData)value;
            }
            catch
            {
                SimpleTrace.Error("DlmBridge - Error converting Shared Property <OCPPConnection>");
            }

            if (dlmData != null)
            {
                // DlmBridgeController is the sender tag this component puts on its own messages,
                // so such messages are skipped instead of being dispatched as incoming data.
                if (dlmData.Sender == DlmBridgeDataSender.DlmBridgeController)
                {
                    return;
                }
                if (dlmData.DataKey == DlmBridgeDataKeys.Undefined)
                {
                    return;
                }

                // A Subscription from another sender is answered by re-sending this component's
                // own subscription, whatever station name the message carries.
                if (dlmData.DataKey == DlmBridgeDataKeys.Subscription)
                {
                    SendSubscription();
                    return;
                }

                try
                {
                    // string.Equals compares ordinally and case-sensitively, so only messages for
                    // exactly this station name are dispatched; all others fall through unhandled.
                    if (dlmData.StationName.Equals(_Property_StationName))
                    {
                        // The RequestStore keys carry stored request values, which are written
                        // back into the matching InOut properties.
                        if (dlmData.DataKey == DlmBridgeDataKeys.RequestStore)
                        {
                            _spInOut_MaxCurrent?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.RequestStoreMin)
                        {
                            _spInOut_MinCurrent?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.RequestStoreBackup)
                        {
                            _spInOut_BackupCurrent?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.RequestStoreLock)
                        {
                            _spInOut_Lock?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.Assigned)
                        {
                            _spOut_AssignedCurrent?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.Lock)
                        {
                            _spOut_CurrentUsedMax?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.Enabled)
                        {
                            _spOut_Enabled?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.RequestInfo)
                        {
                            // Phase -1 carries the minimum across phases, while phases 1 to 3 go
                            // to the matching slot; for example, Phase 2 writes CurrentUnused (L2)
                            // at index 1.
                            if (dlmData.Phase == -1)
                            {
                                _spOut_CurrentUnusedMin?.SendValue(dlmData.DataValue);
                            }
                            else if (dlmData.Phase <= 3)
                            {
                                _spOut_CurrentUnused[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.RequestData)
                        {
                            if (dlmData.Phase == -1)
                            {
                                _spOut_CurrentFreeMin?.SendValue(dlmData.DataValue);
                            }
                            else if (dlmData.Phase <= 3)
                            {
                                _spOut_CurrentFree[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.BackendPowerZero)
                        {
                            _spOut_AtLeastOneChargingTotal?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.OwnPowerZero)
                        {
                            _spOut_AtLeastOneChargingLocale?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.BackendPowerZeroCounter)
                        {
                            _spOut_NumberOfChargingChargepointsTotal?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.OwnPowerZeroCounter)
                        {
                            _spOut_NumberOfChargingChargepointsLocale?.SendValue(dlmData.DataValue);
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.Meassured)
                        {
                            // Per-phase keys that have no minimum variant accept only phases 1 to
                            // 3, and any other phase is dropped silently.
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_Meassured[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.OwnCurrentOut)
                        {
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_CurrentOutChargeLocale[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.BackendCurrentOut)
                        {
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_CurrentOutChargeTotal[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.OwnCurrentOther)
                        {
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_CurrentOutOtherLocale[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.BackendCurrentOther)
                        {
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_CurrentOutOtherTotal[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.OwnCurrentAll)
                        {
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_CurrentOutTotal[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                        else if (dlmData.DataKey == DlmBridgeDataKeys.Total)
                        {
                            if (dlmData.Phase >= 1 && dlmData.Phase <= 3)
                            {
                                _spOut_CurrentOutSupply[dlmData.Phase - 1]?.SendValue(dlmData.DataValue);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    
                }
            }
        }

        private void SendSubscription()
        {
            // Built from the current property value, so a subscription always names the station
            // the property holds at the moment of sending.
            _spDlm?.SendValue(new DlmBridgeData(DlmBridgeDataSender.DlmBridgeController, _Property_StationName)
            {
                DataKey = DlmBridgeDataKeys.Subscription
            });
        }
        private void SendUnSubscription()
        {
            // Uses the StationName field, which is set only in
            // SendValuesAfterAllComponentsAreTurnedOn and SpHandler_StationName and is null before
            // either has run.
            _spDlm?.SendValue(new DlmBridgeData(DlmBridgeDataSender.DlmBridgeController, StationName)
            {
                DataKey = DlmBridgeDataKeys.UnSubscription
            });
        }

        private void SpHandler_RequestTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only a recognised property with a value of the right type sets DataKey. The final
            // check sends the message only when DataKey is no longer Undefined.
            DlmBridgeData dlmbridgeData = new DlmBridgeData(DlmBridgeDataSender.DlmBridgeController, _Property_StationName);
            if (sharedProperty == _spInOut_MaxCurrent && SydefenValueChecker.IsNumeric(value))
            {
                dlmbridgeData.DataKey = DlmBridgeDataKeys.Request;
                // Numeric inputs are normalised to double before sending; for example, an int 16
                // written to CurrentMax becomes a Request message with DataValue 16.0.
                dlmbridgeData.DataValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else if (sharedProperty == _spInOut_MinCurrent && SydefenValueChecker.IsNumeric(value))
            {
                dlmbridgeData.DataKey = DlmBridgeDataKeys.RequestMin;
                dlmbridgeData.DataValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else if (sharedProperty == _spInOut_BackupCurrent && SydefenValueChecker.IsNumeric(value))
            {
                dlmbridgeData.DataKey = DlmBridgeDataKeys.RequestBackup;
                dlmbridgeData.DataValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else if (sharedProperty == _spInOut_Lock && SydefenValueChecker.IsBoolean(value))
            {
                dlmbridgeData.DataKey = DlmBridgeDataKeys.RequestLock;
                dlmbridgeData.DataValue = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }

            if (dlmbridgeData.DataKey != DlmBridgeDataKeys.Undefined)
            {
                _spDlm?.SendValue(dlmbridgeData);
            }
        }

        private void SpHandler_StationName(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-string values are ignored, and the current subscription stays in place.
            if (SydefenValueChecker.IsString(value))
            {
                // Dlm unsubscribe from active stationname
                // reset all Sps with active stationname
                // set station name to new value

                ResetSps();

                SendUnSubscription();

                _Property_StationName = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                StationName = _Property_StationName;

                SendSubscription();

                // Persisted so that AfterLoad restores the new name on the next load; the write is
                // skipped when no config store is connected.
                ConfigValuesStore("StationName", _Property_StationName);
            }
        }


        #endregion
        /// <summary>
        /// Wenn <c>false</c> dann wird die Komponente nicht in der DataPointListWindow angezeigt
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            // Returning false keeps this component out of the DataPointListWindow.
            return (false);
        }
        #region Helper
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            // Prints unless the message is verbose-only while Verbose is off; for example,
            // verboseOnly true with Verbose false prints nothing.
            if (!(verboseOnly && !Verbose))
            {
                var toPrint = $"{message}";

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(toPrint);
                }

                if (traceLog)
                {
                    // With traceLog true, the message also goes to the error trace with a
                    // DlmBridge prefix, in addition to the Debug output.
                    SimpleTrace.Error("DlmBridge: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {
        }

        private void FillChannelMap()
        {
           
        }
        #endregion

        private void ResetSps()
        {
            // Sends null to every output and to the four request inputs, clearing values that
            // belong to the previous station before the name changes.
            _spOut_Enabled?.SendValue(null);
            _spOut_AtLeastOneChargingTotal?.SendValue(null);
            _spOut_AtLeastOneChargingLocale?.SendValue(null);
            _spOut_NumberOfChargingChargepointsTotal?.SendValue(null);
            _spOut_NumberOfChargingChargepointsLocale?.SendValue(null);
            _spInOut_MaxCurrent?.SendValue(null);
            _spInOut_MinCurrent?.SendValue(null);
            _spInOut_BackupCurrent?.SendValue(null);
            _spInOut_Lock?.SendValue(null);
            _spOut_AssignedCurrent?.SendValue(null);
            _spOut_CurrentUsedMax?.SendValue(null);
            _spOut_CurrentUnusedMin?.SendValue(null);
            _spOut_CurrentFreeMin?.SendValue(null);
            for (int i = 0; i < 3; i++)
            {
                _spOut_CurrentFree[i]?.SendValue(null);
                _spOut_CurrentUnused[i]?.SendValue(null);
                _spOut_Meassured[i]?.SendValue(null);
                _spOut_CurrentOutChargeLocale[i]?.SendValue(null);
                _spOut_CurrentOutChargeTotal[i]?.SendValue(null);
                _spOut_CurrentOutOtherLocale[i]?.SendValue(null);
                _spOut_CurrentOutOtherTotal[i]?.SendValue(null);
                _spOut_CurrentOutTotal[i]?.SendValue(null);
                _spOut_CurrentOutSupply[i]?.SendValue(null);
            }
        }

        private void InitDlmBridge()
        {
            Sydefen.Definitions.SimpleTrace.Info("Component Init started: " + Name);
            int startTime = Environment.TickCount;

            // Cleared before subscribing, which undoes the flag set by an earlier CleanUp.
            StopRequested = false;

            try
            {
                // A failure here is reported on the Debug property and in the error trace, and the
                // timing trace below is still written.
                SendSubscription();
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing DlmBridge: " + ex.Message, true, false);
            }

            Sydefen.Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
        }
    }
}
