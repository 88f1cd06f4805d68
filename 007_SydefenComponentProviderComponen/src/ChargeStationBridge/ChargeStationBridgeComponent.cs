/*
 * Connects one charging-station connector to a single shared message channel and spreads what
 * arrives over many individual shared properties. Incoming ChargeStationBridgeData messages pass a
 * filter on sender, station name and connector, and each accepted data key is copied to its own
 * output property. Writes to the input properties go the other way: they are packed into messages
 * tagged with the current station name and connector and sent back on the same channel. A
 * Subscription message goes out when the driver starts or the target is changed, and an
 * UnSubscription for the last subscribed target goes out on cleanup. Start and cleanup run on
 * background tasks. The station name and connector are kept in the config store and restored in
 * AfterLoad.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Utils.ConfigDBManager;
using System.Text;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions.DataType;
using Sydefen.Definitions.Calendar;
using PD_common;
using System.Linq;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ChargeStationBridge
{
    public class ChargeStationBridgeComponent : SydefenComponent, IDataConfigAccess
    {
        #region Fields

        /// <summary>
        /// Starts true and is then replaced by the DriverOnOff property in AfterLoad and TurnOn.
        /// SendValuesAfterAllComponentsAreTurnedOn reads it to decide whether to start the
        /// subscription task, and SPHandler_DriverOnOff compares incoming values with it so that
        /// only a change starts or stops the driver.
        /// </summary>
        private bool DriverActivated = true;

        private Nullable<bool> _lastResult = null;
        bool StopRequested;
        /// <summary>
        /// Set from the DebugVerbose shared property. PrintMessageToDebugSp publishes messages
        /// marked verboseOnly only while this is true.
        /// </summary>
        bool Verbose;

        private SharedProperty _spOutDebug = null;
        private SharedProperty _spInVerbose = null;
        private SharedProperty _spInOutDriverOnOff = null;
        /// <summary>
        /// The one channel shared with the station side. This component both sends on it and
        /// receives what arrives on it. That is why SpHandler_OCPP drops messages whose sender is
        /// this component type.
        /// </summary>
        private SharedProperty _spOCPP = null;
        private SharedProperty _spStationName = null;
        private SharedProperty _spConnector = null;
        private SharedProperty _spInUse = null;

        private SharedProperty _spStateNumber = null;
        private SharedProperty _spStateNumberOcpp = null;
        private SharedProperty _spStateText = null;
        private SharedProperty _spErrorNumber = null;
        private SharedProperty _spErrorText = null;
        private SharedProperty _spVendorErrorCode = null;
        private SharedProperty _spIsDC = null;
        private SharedProperty _spEnabled = null;
        private SharedProperty _spStateAvailable = null;
        private SharedProperty _spStateCharging = null;

        private SharedProperty _spRequestChargeCurrent = null;
        private SharedProperty _spRequestChargePower = null;
        private SharedProperty _spRequestUnlockConector = null;
        private SharedProperty _spRequestStartTransaction = null;
        private SharedProperty _spRequestStopTransaction = null;
        private SharedProperty _spRequestActivate = null;

        private SharedProperty _spCalendarEditor = null;

        private SharedProperty _spStationId = null;

        private SharedProperty _spStationOnOff = null;
        private SharedProperty _spStationConnected = null;
        private SharedProperty _spBackendDefined = null;
        private SharedProperty _spBackendConnected = null;
        /// <summary>
        /// Last BackendDefined and BackendConnected values received, kept as nullable so a null
        /// report can be stored. BackendConnected is stored even while it is held back from
        /// publication, so it can be published once BackendDefined turns true.
        /// </summary>
        Nullable<bool> BackendDefined = false;
        Nullable<bool> BackendConnected = false;

        private SharedProperty _spMeterVoltageOverall = null;
        private SharedProperty _spMeterCurrentOverall = null;
        private SharedProperty _spMeterSoC = null;
        private SharedProperty _spMeterVoltageL1N = null;
        private SharedProperty _spMeterVoltageL2N = null;
        private SharedProperty _spMeterVoltageL3N = null;
        private SharedProperty _spMeterCurrentL1 = null;
        private SharedProperty _spMeterCurrentL2 = null;
        private SharedProperty _spMeterCurrentL3 = null;
        private SharedProperty _spMeterPhaseInUseL1 = null;
        private SharedProperty _spMeterPhaseInUseL2 = null;
        private SharedProperty _spMeterPhaseInUseL3 = null;

        /// <summary>
        /// Holds the last current reported for each phase, used to compute MeterCurrentPhaseMax.
        /// All three keys start at 0.0, so Max always has three values and never sees an empty
        /// collection. A phase that has not reported yet counts as 0.
        /// </summary>
        Dictionary<ChargeStationBridgeDataKeys, double> currentValues = new Dictionary<ChargeStationBridgeDataKeys, double>()
        {
            { ChargeStationBridgeDataKeys.MeterActiveCurrentL1, 0.0 },
            { ChargeStationBridgeDataKeys.MeterActiveCurrentL2, 0.0 },
            { ChargeStationBridgeDataKeys.MeterActiveCurrentL3, 0.0 }
        };

        private SharedProperty _spMeterCurrentPhaseMax = null;
        private SharedProperty _spMeterPowerImportOverallOutlet = null;
        private SharedProperty _spMeterPowerImportOverallInlet = null;

        private SharedProperty _spFWVersion = null;
        private SharedProperty _spSerial = null;

        private SharedProperty _spAuthorizationActive = null;
        private SharedProperty _spLastAcceptedIdTag = null;
        private SharedProperty _spLastRejectedIdTag = null;

        private SharedProperty _spTransactionEnergyTransfered = null;
        private SharedProperty _spMeterTotal = null;
        private SharedProperty _spMeterTotalReal = null;
        private SharedProperty _spMeterTotalReset = null;

        private SharedProperty _spClearProfiles = null;
        private SharedProperty _spResetStation = null;
        private SharedProperty _spGetCompositeChargeSchedule = null;

        private SharedProperty _spPreferredChargePoint = null;

        private SharedProperty _spChargePowerPlotFile = null;
        private SharedProperty _spChargePowerPlotUrl = null;

        /// <summary>
        /// Station name and connector from the last SendSubscription. SendUnSubscription uses these
        /// rather than the live properties, so it releases the previous target even after the
        /// properties have changed.
        /// </summary>
        private string StationNameCache = "";
        private int ConnectorCache = 0;

        /// <summary>
        /// Config store set by ConnectToRTConfigDataStore and cleared by
        /// DisconnectFromRTConfigDataStore. Values are read and written under this component's
        /// AutoIncrementID.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;
        #endregion fields

        #region Constructors_Decconstructors
        /// <summary>
        /// Class Constructor
        /// </summary>
        public ChargeStationBridgeComponent()
        {

        }
        #endregion Constructors_Decconstructors

        #region properties
        /// <summary>
        /// Reads and writes go through the component's property system under the key "StationName".
        /// This is the name that incoming messages are compared against and that outgoing messages
        /// carry.
        /// </summary>
        public string _Property_StationName
        {
            get { return (String)GetValue("StationName"); }
            set { SetValue("StationName", value); }
        }

        /// <summary>
        /// Connector number that this bridge follows. It defaults to 1 when the property is
        /// registered.
        /// </summary>
        public int _Property_ConnectorId
        {
            get { return (Int32)GetValue("ConnectorId"); }
            set { SetValue("ConnectorId", value); }
        }

        /// <summary>
        /// The stored on/off setting. At runtime the flag that is actually checked is
        /// DriverActivated, which is copied from this property in AfterLoad, TurnOn and
        /// TriggerDriverOnOff.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (Boolean)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads _RTConfigValues without checking it for null, so the store must be connected
        /// before this is called. AfterLoad relies on that. The result is null or whatever object
        /// was stored under sName.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }
        /// <summary>
        /// Writing does nothing while no store is connected, so a change made then is held only in
        /// the component property and is not persisted.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Lists the two names that this component writes with ConfigValuesStore. DriverOnOff is
        /// not persisted through this store and is not included.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList TheReturnList = new StringList();
            TheReturnList.Add("StationName");
            TheReturnList.Add("ConnectorId");
            return TheReturnList;
        }
        #endregion properties

        #region Sydefen_Implementierungen

        /// <summary>
        /// Registers the plain properties and every shared property. Each handler passed here runs
        /// when its shared property receives a value. The types passed as an array are the accepted
        /// input types; the single type is the output type.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // input values
            AddProperty("StationName", typeof(System.String), 0, "t.b.d.");
            // The default connector is 1 and the default station name is the placeholder given
            // above it. That placeholder stays in use until AfterLoad or a trigger replaces it.
            AddProperty("ConnectorId", typeof(System.Int32), 0, 1);
            AddProperty("DriverOnOff", typeof(System.Boolean), 0, false);

            //SharedProperties
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(System.Boolean), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            // OCPPConnection carries ChargeStationBridgeData in both directions. Every outgoing
            // request in this class is sent here, and every incoming update is handled by
            // SpHandler_OCPP.
            _spOCPP = SharedProperties.AddSharedProperty(GetID, "OCPPConnection", typeof(ChargeStationBridgeData), new Type[] { typeof(ChargeStationBridgeData) }, SpHandler_OCPP);

            _spInUse = SharedProperties.AddSharedProperty(GetID, "InUse", typeof(bool));
            _spIsDC = SharedProperties.AddSharedProperty(GetID, "IsDC", typeof(bool));

            _spStateNumber = SharedProperties.AddSharedProperty(GetID, "StateNumber", typeof(int));
            _spStateNumberOcpp = SharedProperties.AddSharedProperty(GetID, "StateNumberOcpp", typeof(int));
            _spStateText = SharedProperties.AddSharedProperty(GetID, "StateText", typeof(string));
            _spErrorNumber = SharedProperties.AddSharedProperty(GetID, "ErrorNumber", typeof(int));
            _spErrorText = SharedProperties.AddSharedProperty(GetID, "ErrorText", typeof(string));
            _spVendorErrorCode = SharedProperties.AddSharedProperty(GetID, "VendorErrorCode", typeof(string));

            _spStateAvailable = SharedProperties.AddSharedProperty(GetID, "StateAvailable", typeof(bool));
            _spEnabled = SharedProperties.AddSharedProperty(GetID, "Enabled", typeof(bool));
            _spStateCharging = SharedProperties.AddSharedProperty(GetID, "StateCharging", typeof(bool));

            _spMeterPowerImportOverallOutlet = SharedProperties.AddSharedProperty(GetID, "MeterOverallPowerImport", typeof(double));
            _spMeterPowerImportOverallInlet = SharedProperties.AddSharedProperty(GetID, "MeterOverallPowerImportInlet", typeof(double));
            _spMeterVoltageOverall = SharedProperties.AddSharedProperty(GetID, "MeterOverallVoltage", typeof(double));
            _spMeterCurrentOverall = SharedProperties.AddSharedProperty(GetID, "MeterOverallCurrent", typeof(double));
            _spMeterSoC = SharedProperties.AddSharedProperty(GetID, "MeterSoC", typeof(double));
            _spMeterVoltageL1N = SharedProperties.AddSharedProperty(GetID, "MeterL1NVoltage", typeof(double));
            _spMeterVoltageL2N = SharedProperties.AddSharedProperty(GetID, "MeterL2NVoltage", typeof(double));
            _spMeterVoltageL3N = SharedProperties.AddSharedProperty(GetID, "MeterL3NVoltage", typeof(double));
            _spMeterCurrentPhaseMax = SharedProperties.AddSharedProperty(GetID, "MeterCurrentPhaseMax", typeof(double));
            _spMeterCurrentL1 = SharedProperties.AddSharedProperty(GetID, "MeterL1Current", typeof(double));
            _spMeterCurrentL2 = SharedProperties.AddSharedProperty(GetID, "MeterL2Current", typeof(double));
            _spMeterCurrentL3 = SharedProperties.AddSharedProperty(GetID, "MeterL3Current", typeof(double));
            _spMeterPhaseInUseL1 = SharedProperties.AddSharedProperty(GetID, "PhaseInUseL1", typeof(bool));
            _spMeterPhaseInUseL2 = SharedProperties.AddSharedProperty(GetID, "PhaseInUseL2", typeof(bool));
            _spMeterPhaseInUseL3 = SharedProperties.AddSharedProperty(GetID, "PhaseInUseL3", typeof(bool));

            _spStationConnected = SharedProperties.AddSharedProperty(GetID, "StationConnected", typeof(bool));
            _spBackendConnected = SharedProperties.AddSharedProperty(GetID, "BackendConnected", typeof(bool));
            _spBackendDefined = SharedProperties.AddSharedProperty(GetID, "BackendDefined", typeof(bool));

            _spFWVersion = SharedProperties.AddSharedProperty(GetID, "FWVersion", typeof(string));
            _spSerial = SharedProperties.AddSharedProperty(GetID, "StationId", typeof(string));

            _spLastAcceptedIdTag = SharedProperties.AddSharedProperty(GetID, "LastAcceptedIdTag", typeof(string));
            _spLastRejectedIdTag = SharedProperties.AddSharedProperty(GetID, "LastRejectedIdTag", typeof(string));

            _spTransactionEnergyTransfered = SharedProperties.AddSharedProperty(GetID, "TransactionEnergyTransfered", typeof(double));
            _spMeterTotal = SharedProperties.AddSharedProperty(GetID, "MeterTotal", typeof(double));
            // MeterTotalReal is both an output, filled from MeterActiveEnergyImportMeterTotalReal
            // messages, and an input. A numeric write to it is forwarded as a SetReal request.
            _spMeterTotalReal = SharedProperties.AddSharedProperty(GetID, "MeterTotalReal", typeof(double), new Type[] { typeof(double) }, SpHandler_RequestTrigger);
            // MeterTotalReset has no output type. It only accepts writes, each of which is
            // forwarded as a reset trigger.
            _spMeterTotalReset = SharedProperties.AddSharedProperty(GetID, "MeterTotalReset", new Type[] { typeof(double) }, SpHandler_RequestTrigger);

            _spClearProfiles = SharedProperties.AddSharedProperty(GetID, "ClearProfiles", new Type[] { typeof(object) }, SpHandler_RequestTrigger);
            _spResetStation = SharedProperties.AddSharedProperty(GetID, "ResetStation", new Type[] { typeof(bool) }, SpHandler_RequestTrigger);
            _spGetCompositeChargeSchedule = SharedProperties.AddSharedProperty(GetID, "GetCompositeChargeSchedule", new Type[] { typeof(bool) }, SpHandler_RequestTrigger);

            _spPreferredChargePoint = SharedProperties.AddSharedProperty(GetID, "PreferredChargePoint", typeof(bool));

            _spChargePowerPlotFile = SharedProperties.AddSharedProperty(GetID, "ChargePowerPlotFile", typeof(string));
            _spChargePowerPlotUrl = SharedProperties.AddSharedProperty(GetID, "ChargePowerPlotUrl", typeof(string));

            // The request properties are registered with a null output type, so they act as
            // command inputs. Each write is routed through SpHandler_RequestTrigger, which turns
            // it into an OCPP message.
            _spRequestUnlockConector = SharedProperties.AddSharedProperty(GetID, "RequestUnlockConector", null, new Type[] { typeof(object) }, SpHandler_RequestTrigger);
            _spRequestStartTransaction = SharedProperties.AddSharedProperty(GetID, "RequestStartTransaction", null, new Type[] { typeof(string) }, SpHandler_RequestTrigger);
            _spRequestStopTransaction = SharedProperties.AddSharedProperty(GetID, "RequestStopTransaction", null, new Type[] { typeof(object), typeof(int) }, SpHandler_RequestTrigger);
            // ChargeCurrentSet and RequestChargePowerSet are linked. Writing either one updates
            // the other through the factor 3 × 230, and both end up as a RequestChargeCurrentSet
            // message.
            _spRequestChargeCurrent = SharedProperties.AddSharedProperty(GetID, "ChargeCurrentSet", typeof(double), new Type[] { typeof(double) }, SpHandler_RequestTrigger);
            _spRequestChargePower = SharedProperties.AddSharedProperty(GetID, "RequestChargePowerSet", typeof(double), new Type[] { typeof(double) }, SpHandler_RequestTrigger);
            _spRequestActivate = SharedProperties.AddSharedProperty(GetID, "RequestActivate", null, new Type[] { typeof(bool) }, SpHandler_RequestTrigger);
            _spCalendarEditor = SharedProperties.AddSharedProperty(GetID, "CalendarEditor", typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, SpHandler_Calendar);

            // Writing SpStationName or SpConnectorId moves the bridge to another station or
            // connector. The handlers clear all outputs, unsubscribe, change the property,
            // resubscribe and persist the new value.
            _spStationName = SharedProperties.AddSharedProperty(GetID, "SpStationName", typeof(string), new Type[] { typeof(string) }, SpHandler_StationName);
            _spConnector = SharedProperties.AddSharedProperty(GetID, "SpConnectorId", typeof(string), new Type[] { typeof(string) }, SpHandler_Connector);

            // A string written here is forwarded to the station as a StationId_ message. Incoming
            // StationId_ messages are published back on this same property.
            _spStationId = SharedProperties.AddSharedProperty(GetID, "StationDefinedId", typeof(string), new Type[] { typeof(string) }, SpHandler_StationId);
            _spStationOnOff = SharedProperties.AddSharedProperty(GetID, "StationOnOff", typeof(bool), new Type[] { typeof(bool) }, SpHandler_StationOnOff);
            _spAuthorizationActive = SharedProperties.AddSharedProperty(GetID, "AuthorizationActive", typeof(bool), new Type[] { typeof(bool) }, SpHandler_Authorization);
        }

        /// <summary>
        /// Runs once every component is on. If the driver is active, it starts the subscription on
        /// a background task. It then publishes the driver state and the current station name and
        /// connector, so their shared properties show the loaded values.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated) // init
                Task.Factory.StartNew(() => InitChargeStationBridge());

            if (_spInOutDriverOnOff != null)
                _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

            if (_spStationName != null)
                _spStationName.SendValue(_Property_StationName);
            if (_spConnector != null)
                _spConnector.SendValue(_Property_ConnectorId);

            // InUse and IsDC start as false. InUse becomes true when the first connector-specific
            // message for this connector arrives. IsDC changes only when an IsDC message arrives.
            if (_spInUse != null)
                _spInUse.SendValue(false);
            if (_spIsDC != null)
                _spIsDC.SendValue(false);
        }

        /// <summary>
        /// Copies a display name onto the named shared property. An empty name, a null info object
        /// or an unknown property leaves everything unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Builds a display name from the part of spName before its last underscore, followed by
        /// "#" and the resource text for resKeySuffix. For example, "Meter_4" with a non-empty
        /// resource text R becomes "Meter#R". If the resource text is empty, spName is returned
        /// unchanged.
        /// </summary>
        static private string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string spDisplayName;

            try
            {
                // If there is no underscore, LastIndexOf returns -1 and Substring throws. The
                // catch then logs the error and falls back to spName.
                int start = spName.LastIndexOf("_", StringComparison.Ordinal);
                spDisplayName = spName.Substring(0, start) + "#";
                var part2 = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(part2))
                    spDisplayName += part2;
                else
                    spDisplayName = spName;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                spDisplayName = spName;
            }
            return spDisplayName;
        }

        /// <summary>
        /// Cleanup is queued on a background task, so base.SimulationOff runs without waiting for
        /// the unsubscription.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Sets StopRequested and sends the UnSubscription for the cached target. It also logs how
        /// long this took. It is called from SimulationOff, Dispose, TurnOff and from a driver
        /// switch to off, always on its own task. Exceptions are logged at info level and not
        /// passed on.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int dt = Environment.TickCount;
            try
            {
                // StopRequested is set back to false only by InitChargeStationBridge.
                StopRequested = true;
                SendUnSubscription();
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + e.Message);
            }
            // The elapsed time is the difference of two Environment.TickCount readings, in
            // milliseconds.
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, (Environment.TickCount - dt)));
            PrintMessageToDebugSp("Clean up done.");
        }

        //nach erstem Start und vor jedem Speichern, besonders wenn weitere Properties aktiv sind. in diesem Fall muessen einmalige Construktionen erfolgen (z.B. triggerstart)
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        /// <summary>
        /// Restores the station name and connector from the config store, then copies the
        /// DriverOnOff property into DriverActivated. This requires the config store to be
        /// connected, because ConfigValuesLoad does not check for null.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            object temp = ConfigValuesLoad("StationName");
            // The type check is exact. A stored value of any other type, or no value at all,
            // leaves the current property value in place.
            if (temp != null && temp.GetType() == typeof(string))
            {
                _Property_StationName = temp as string;
            }

            temp = ConfigValuesLoad("ConnectorId");
            if (temp != null && temp.GetType() == typeof(Int32))
            {
                _Property_ConnectorId = (Int32)temp;
            }
            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
        }

        /// <summary>
        /// As in TurnOff, cleanup runs on its own task while base.Dispose continues immediately.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Only copies DriverOnOff into DriverActivated. The subscription itself is started later,
        /// in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance to handle the value. Only names it does not handle
        /// reach the three handlers here. The returned flag tells the caller whether the value was
        /// taken, and errorMessage carries the reason when it was not.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bHandled = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bHandled)
            {
                if (sInternalPropertyName == "DriverOnOff")
                    bHandled = TriggerDriverOnOff(value, ref errorMessage);

                if (sInternalPropertyName == "StationName")
                    bHandled = TriggerStationName(value, ref errorMessage);

                if (sInternalPropertyName == "ConnectorId")
                    bHandled = TriggerConnectorId(value, ref errorMessage);
            }

            return bHandled;
        }

        /// <summary>
        /// Converts the value with Convert.ToInt32, so "3" becomes 3, and persists the result. A
        /// value that cannot be converted, such as "abc", is logged, its message goes to
        /// ErrorMessage, and false is returned. No new subscription is sent here; that happens only
        /// through SpHandler_Connector.
        /// </summary>
        private bool TriggerConnectorId(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_ConnectorId = Convert.ToInt32(Value);
                ConfigValuesStore("ConnectorId", _Property_ConnectorId);
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, so a null value is stored as an empty
        /// name and still returns true.
        /// </summary>
        private bool TriggerStationName(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_StationName = Convert.ToString(Value);
                ConfigValuesStore("StationName", _Property_StationName);
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Sets the property and DriverActivated together. Unlike SPHandler_DriverOnOff, it does
        /// not start or stop the subscription task.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bReturn;
        }
        #endregion Sydefen_Implementierungen

        #region Eigene_Methoden
        /// <summary>
        /// Values that are not boolean are ignored, so Verbose keeps its previous state.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        /// <summary>
        /// Reacts only to a change of state. Going from off to on starts InitChargeStationBridge,
        /// and going from on to off starts CleanUp, each on its own task. Sending true while the
        /// driver is already on does nothing apart from the assignment.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (newValue && !DriverActivated) // init
                    Task.Factory.StartNew(() => InitChargeStationBridge());
                else if (!newValue && DriverActivated) // cleanup
                    Task.Factory.StartNew(() => { CleanUp(); });

                DriverActivated = newValue;
            }
        }

        /// <summary>
        /// Handles every message on the OCPP channel. It drops the message if it is of the wrong
        /// type, if this component sent it, or if its key is None. A Subscription request makes it
        /// resubscribe. It then drops messages for another station or another connector and copies
        /// the value of the matching key to the corresponding output. For currents it also updates
        /// the phase-in-use flags and the phase maximum.
        /// </summary>
        private void SpHandler_OCPP(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            ChargeStationBridgeData csbData = null;
            try
            {
                // If the value is not a ChargeStationBridgeData, the cast throws and only a trace
                // error is written. A null value casts to null. In both cases csbData stays null
                // and the message is ignored.
                csbData = (ChargeStationBridgeData)value;
            }
            catch
            {
                SimpleTrace.Error("ChargeStationBridge - Error converting Shared Property <OCPPConnection>");
            }

            if (csbData != null)
            {
                // Messages sent by this component come back on the same shared property. Dropping
                // them here keeps the bridge from handling its own requests as updates.
                if (csbData.Sender == ChargeStationBridgeDataSender.ChargeStationBridgeComponent)
                    return;
                if (csbData.DataKey == ChargeStationBridgeDataKeys.None)
                    return;

                // This is checked before the station filter, so a Subscription message makes every
                // bridge on the channel send its own subscription again, whatever station it
                // names.
                if (csbData.DataKey == ChargeStationBridgeDataKeys.Subscription)
                {
                    SendSubscription();
                    return;
                }

                // The station name is compared exactly with String.Equals, so case and spacing
                // must match the configured name.
                if (!csbData.StationName.Equals(_Property_StationName))
                    return;

                // A bridge on connector 2 drops messages for connector 1. It accepts messages for
                // connector 2 and messages carrying MiscValues.ConnectorIndependendIDentifier,
                // which apply to the whole station.
                if (!(csbData.ConnectorId.Equals(_Property_ConnectorId) || csbData.ConnectorId.Equals(MiscValues.ConnectorIndependendIDentifier)))
                    return;

                // Only a message addressed to this specific connector marks the bridge as in use.
                // Station-wide messages do not change InUse.
                if (!csbData.ConnectorId.Equals(MiscValues.ConnectorIndependendIDentifier))
                {
                    if (_spInUse != null)
                        _spInUse.SendValue(true);
                }

                // An Offline message clears the live values through SetOfflíne. No later key check
                // matches Offline, so nothing else happens for this message.
                if (csbData.DataKey == ChargeStationBridgeDataKeys.Offline)//if its offline not much else to do!
                    SetOfflíne();
                if (csbData.DataKey == ChargeStationBridgeDataKeys.IsDC)
                {
                    if (_spIsDC != null)
                        _spIsDC.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.AuthorizationActive)
                {
                    if (_spAuthorizationActive != null)
                        _spAuthorizationActive.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.CalendarEditor)
                {
                    if (_spCalendarEditor != null)
                        _spCalendarEditor.SendValue(csbData.DataValue);
                }

                // The current value is echoed to ChargeCurrentSet, and the derived power is
                // published as well. For example, 16 gives 16 × 3 × 230 = 11040. The unboxing cast
                // works only for a boxed double, so an int or a string throws. The empty catch
                // then skips the power update.
                if (csbData.DataKey == ChargeStationBridgeDataKeys.RequestChargeCurrentSet)
                {
                    if (_spRequestChargeCurrent != null)
                        _spRequestChargeCurrent.SendValue(csbData.DataValue);
                    if (csbData.DataValue != null)
                    {
                        try
                        {
                            double power = (double)csbData.DataValue * 3 * 230;
                            if (_spRequestChargePower != null)
                                _spRequestChargePower.SendValue(power);
                        }
                        catch
                        {

                        }
                    }
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.IdFwVersion)
                {
                    if (_spFWVersion != null)
                        _spFWVersion.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.AuthorizeLastAcceptedIdTag)
                {
                    if (_spLastAcceptedIdTag != null)
                        _spLastAcceptedIdTag.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.AuthorizeLastRejectedIdTag)
                {
                    if (_spLastRejectedIdTag != null)
                        _spLastRejectedIdTag.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterVoltageL1N)
                {
                    if (_spMeterVoltageL1N != null)
                        _spMeterVoltageL1N.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterVoltageL2N)
                {
                    if (_spMeterVoltageL2N != null)
                        _spMeterVoltageL2N.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterVoltageL3N)
                {
                    if (_spMeterVoltageL3N != null)
                        _spMeterVoltageL3N.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterSoC)
                {
                    if (_spMeterSoC != null)
                        _spMeterSoC.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActiveCurrentOverall)
                {
                    if (_spMeterCurrentOverall != null)
                        _spMeterCurrentOverall.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActivePowerImportOverall)
                {
                    if (_spMeterPowerImportOverallOutlet != null)
                        _spMeterPowerImportOverallOutlet.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActivePowerImportOverallInlet)
                {
                    if (_spMeterPowerImportOverallInlet != null)
                        _spMeterPowerImportOverallInlet.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterVoltageOverall)
                {
                    if (_spMeterVoltageOverall != null)
                        _spMeterVoltageOverall.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.Available)
                {
                    if (_spEnabled != null)
                        _spEnabled.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.StateAvailable)
                {
                    if (_spStateAvailable != null)
                        _spStateAvailable.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.StateCharging)
                {
                    if (_spStateCharging != null)
                        _spStateCharging.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.StatusCode)
                {
                    if (_spStateNumber != null)
                        _spStateNumber.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.StatusCodeOcpp)
                {
                    if (_spStateNumberOcpp != null)
                        _spStateNumberOcpp.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.StatusCodeText)
                {
                    if (_spStateText != null)
                        _spStateText.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.ErrorCode)
                {
                    if (_spErrorNumber != null)
                        _spErrorNumber.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.ErrorDetailsCode)
                {
                    if (_spErrorText != null)
                        _spErrorText.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.ErrorDetailsVendorErrorCode)
                {
                    if (_spVendorErrorCode != null)
                        _spVendorErrorCode.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.StationConnected)
                {
                    if (_spStationConnected != null)
                        _spStationConnected.SendValue(csbData.DataValue);
                }
                // While BackendDefined is not exactly true, a BackendConnected report is published
                // as null. The reported value is still stored, so a later BackendDefined of true
                // can publish it.
                if (csbData.DataKey == ChargeStationBridgeDataKeys.BackendConnected)
                {
                    if (BackendDefined == true)
                    {
                        if (_spBackendConnected != null)
                            _spBackendConnected.SendValue(csbData.DataValue);
                    }
                    else
                    {
                      if(_spBackendConnected != null)
                            _spBackendConnected.SendValue(null);
                    }
                    if (csbData.DataValue == null)
                        BackendConnected = null;
                    else
                    {
                        // Only a real bool replaces the stored value. A value of another type
                        // leaves the previous BackendConnected unchanged.
                        if (csbData.DataValue.GetType() == typeof(bool))
                            BackendConnected = (bool)csbData.DataValue;
                    }
                    ;
                }
                // Publishes BackendDefined and stores it, with null stored as null. When it
                // becomes true, the stored BackendConnected is published. For example,
                // BackendConnected true arrives while BackendDefined is false, so null is
                // published. When BackendDefined true arrives afterwards, true is published.
                if (csbData.DataKey == ChargeStationBridgeDataKeys.BackendDefined)
                {
                    if (_spBackendDefined != null)
                        _spBackendDefined.SendValue(csbData.DataValue);
                    if (csbData.DataValue == null)
                        BackendDefined = null;
                    else
                    {
                        if (csbData.DataValue.GetType() == typeof(bool))
                            BackendDefined = (bool)csbData.DataValue;
                    }

                    if (BackendDefined == true)
                    {
                        if (_spBackendConnected != null)
                            _spBackendConnected.SendValue(BackendConnected);
                    }
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.StationId_)
                {
                    if (_spStationId != null)
                        _spStationId.SendValue(csbData.DataValue);
                }
                
                if (csbData.DataKey == ChargeStationBridgeDataKeys.IdStationSerialNumber)
                {
                    if (_spSerial != null)
                        _spSerial.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.StationOnOff)
                {
                    if (_spStationOnOff != null)
                        _spStationOnOff.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterTransactionEnergyTransfered)
                {
                    if (_spTransactionEnergyTransfered != null)
                        _spTransactionEnergyTransfered.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActiveEnergyImportMeterTotal)
                {
                    if (_spMeterTotal != null)
                        _spMeterTotal.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActiveEnergyImportMeterTotalReal)
                {
                    if (_spMeterTotalReal != null)
                        _spMeterTotalReal.SendValue(csbData.DataValue);
                }

                // The phase counts as in use only when its current is a boxed double greater than
                // 0. A reading of 6.2 gives true and 0.0 gives false. A null or a non-double value
                // gives null. The raw value is published unchanged either way.
                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActiveCurrentL1)
                {
                    object val = null;
                    if (csbData.DataValue != null)
                        if (csbData.DataValue.GetType() == typeof(double))
                            val = (double)csbData.DataValue > 0;
                    if (_spMeterPhaseInUseL1 != null)
                        _spMeterPhaseInUseL1.SendValue(val);
                    if (_spMeterCurrentL1 != null)
                        _spMeterCurrentL1.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActiveCurrentL2)
                {
                    object val = null;
                    if (csbData.DataValue != null)
                        if (csbData.DataValue.GetType() == typeof(double))
                            val = (double)csbData.DataValue > 0;
                    if (_spMeterPhaseInUseL2 != null)
                        _spMeterPhaseInUseL2.SendValue(val);
                    if (_spMeterCurrentL2 != null)
                        _spMeterCurrentL2.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.MeterActiveCurrentL3)
                {
                    object val = null;
                    if (csbData.DataValue != null)
                        if (csbData.DataValue.GetType() == typeof(double))
                            val = (double)csbData.DataValue > 0;
                    if (_spMeterPhaseInUseL3 != null)
                        _spMeterPhaseInUseL3.SendValue(val);
                    if (_spMeterCurrentL3 != null)
                        _spMeterCurrentL3.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.PreferredChargePoint)
                {
                    if (_spPreferredChargePoint != null)
                        _spPreferredChargePoint.SendValue(csbData.DataValue);
                }

                if (csbData.DataKey == ChargeStationBridgeDataKeys.ChargePowerPlotFile)
                {
                    if (_spChargePowerPlotFile != null)
                        _spChargePowerPlotFile.SendValue(csbData.DataValue);
                }
                if (csbData.DataKey == ChargeStationBridgeDataKeys.ChargePowerPlotUrl)
                {
                    if (_spChargePowerPlotUrl != null)
                        _spChargePowerPlotUrl.SendValue(csbData.DataValue);
                }

                // Runs after the if chain, so a phase-current message also updates the stored
                // reading and the maximum over the three phases. For example, L1=10, L2=0 and
                // L3=16 publish 16.
                switch (csbData.DataKey)
                {
                    case ChargeStationBridgeDataKeys.MeterActiveCurrentL1:
                    case ChargeStationBridgeDataKeys.MeterActiveCurrentL2:
                    case ChargeStationBridgeDataKeys.MeterActiveCurrentL3:
                        try
                        {
                            currentValues[csbData.DataKey] = Convert.ToDouble(csbData.DataValue);
                            if (_spMeterCurrentPhaseMax != null)
                                _spMeterCurrentPhaseMax.SendValue(currentValues.Values.Max());
                        }
                        catch
                        {
                        }
                        break;
                    default:
                        // Do nothing for other cases
                        break;
                }
            }
        }

        /// <summary>
        /// Caches the target before sending, so a later SendUnSubscription addresses exactly what
        /// was subscribed here.
        /// </summary>
        private void SendSubscription()
        {
            StationNameCache = _Property_StationName;
            ConnectorCache = _Property_ConnectorId;
            if (_spOCPP != null)
                _spOCPP.SendValue(new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, _Property_StationName, _Property_ConnectorId) { DataKey = ChargeStationBridgeDataKeys.Subscription });
        }

        private void SendUnSubscription()
        {
            if (_spOCPP != null)
                _spOCPP.SendValue(new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, StationNameCache, ConnectorCache) { DataKey = ChargeStationBridgeDataKeys.UnSubscription });
        }

        /// <summary>
        /// Turns a write on one of the request properties into a single OCPP message for the
        /// current station and connector. The message key depends on which property fired. Some
        /// branches also check the value type; a value that fails the check falls through, its key
        /// stays as the constructor left it, and nothing is sent while that key is None.
        /// </summary>
        private void SpHandler_RequestTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            ChargeStationBridgeData csbData = new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, _Property_StationName, _Property_ConnectorId);

            // A start request is forwarded only when its value is a string. Any other value type
            // reaches no branch.
            if (sharedProperty == _spRequestStartTransaction && SydefenValueChecker.IsString(value))
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.ChargeDataRequestStartTransaction;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spRequestStopTransaction)
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.ChargeDataRequestStopTransaction;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spRequestUnlockConector)
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.ChargeDataUnlockConector;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spRequestChargeCurrent && SydefenValueChecker.IsNumeric(value))
            {
                // The current is forwarded as given, and the matching power is published locally.
                // For example, 10 gives 10 × 3 × 230 = 6900.
                csbData.DataKey = ChargeStationBridgeDataKeys.RequestChargeCurrentSet;
                csbData.DataValue = value;
                if (_spRequestChargePower != null)
                    _spRequestChargePower.SendValue(SydefenValueConverter.ConvertToDouble(value) * 3 * 230);
            }
            else if (sharedProperty == _spRequestChargePower && SydefenValueChecker.IsNumeric(value))
            {
                // A power value is converted to a current and sent with the same
                // RequestChargeCurrentSet key, because the station side receives only a current.
                // For example, 11040 / 3 / 230 = 16. That current is also echoed to
                // ChargeCurrentSet.
                double val = SydefenValueConverter.ConvertToDouble(value) / 3 / 230;
                csbData.DataKey = ChargeStationBridgeDataKeys.RequestChargeCurrentSet;
                csbData.DataValue = val;
                if (_spRequestChargeCurrent != null)
                    _spRequestChargeCurrent.SendValue(val);
            }
            else if (sharedProperty == _spMeterTotalReset)
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.MeterActiveEnergyImportMeterTotalTriggerReset;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spMeterTotalReal && SydefenValueChecker.IsNumeric(value))
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.MeterActiveEnergyImportMeterTotalSetReal;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spClearProfiles)
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.RequestClearChargingProfiles;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spResetStation)
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.SimulateReset;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spRequestActivate)
            {
                csbData.DataKey = ChargeStationBridgeDataKeys.RequestActivate;
                csbData.DataValue = value;
            }
            else if (sharedProperty == _spGetCompositeChargeSchedule)
            {
                // Only the key is set here. The written value is not forwarded.
                csbData.DataKey = ChargeStationBridgeDataKeys.RequestPreferredProfile;
            }
            
            if (csbData.DataKey != ChargeStationBridgeDataKeys.None)
            {
                if (_spOCPP != null)
                    _spOCPP.SendValue(csbData);
            }
        }

        /// <summary>
        /// The order matters. Outputs are cleared so no values from the old station remain. The
        /// UnSubscription goes to the cached old target, then the name changes, and the
        /// Subscription goes to the new target. Persisting last means a failure earlier in the
        /// sequence leaves the stored name unchanged.
        /// </summary>
        private void SpHandler_StationName(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                ResetSps();
                SendUnSubscription();
                _Property_StationName = SydefenValueConverter.ConvertToStringDotNetType(value);
                SendSubscription();
                ConfigValuesStore("StationName", _Property_StationName);
            }
        }

        /// <summary>
        /// Same sequence as SpHandler_StationName, but for the connector number. Any numeric input
        /// is accepted and converted to Int32.
        /// </summary>
        private void SpHandler_Connector(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ResetSps();
                SendUnSubscription();
                _Property_ConnectorId = (Int32)SydefenValueConverter.ConvertToInt32(value);
                SendSubscription();
                ConfigValuesStore("ConnectorId", _Property_ConnectorId);
            }
        }

        /// <summary>
        /// Clears state, request, calendar and meter values when the station reports that it is
        /// offline. Identity, backend and connection flags, InUse, IsDC, Enabled, the error number,
        /// tag, energy total and plot values keep their last values. currentValues is not reset
        /// here, so the next phase reading is compared against the stored readings of the other
        /// phases.
        /// </summary>
        private void SetOfflíne()
        {
            if (_spStateNumber != null)
                _spStateNumber.SendValue(null);
            if (_spStateNumberOcpp != null)
                _spStateNumberOcpp.SendValue(null);
            if (_spStateText != null)
                _spStateText.SendValue(null);
            if (_spErrorText != null)
                _spErrorText.SendValue(null);
            if (_spVendorErrorCode != null)
                _spVendorErrorCode.SendValue(null);
            if (_spPreferredChargePoint != null)
                _spPreferredChargePoint.SendValue(null);
            if (_spStateAvailable != null)
                _spStateAvailable.SendValue(null);
            if (_spStateCharging != null)
                _spStateCharging.SendValue(null);

            if (_spRequestChargeCurrent != null)
                _spRequestChargeCurrent.SendValue(null);
            if (_spRequestChargePower != null)
                _spRequestChargePower.SendValue(null);
            if (_spRequestUnlockConector != null)
                _spRequestUnlockConector.SendValue(null);
            if (_spRequestStartTransaction != null)
                _spRequestStartTransaction.SendValue(null);
            if (_spRequestStopTransaction != null)
                _spRequestStopTransaction.SendValue(null);
            if (_spCalendarEditor != null)
                _spCalendarEditor.SendValue(null);

            if (_spMeterVoltageOverall != null)
                _spMeterVoltageOverall.SendValue(null);
            if (_spMeterCurrentOverall != null)
                _spMeterCurrentOverall.SendValue(null);
            if (_spMeterSoC != null)
                _spMeterSoC.SendValue(null);
            if (_spMeterVoltageL1N != null)
                _spMeterVoltageL1N.SendValue(null);
            if (_spMeterVoltageL2N != null)
                _spMeterVoltageL2N.SendValue(null);
            if (_spMeterVoltageL3N != null)
                _spMeterVoltageL3N.SendValue(null);
            if (_spMeterCurrentL1 != null)
                _spMeterCurrentL1.SendValue(null);
            if (_spMeterCurrentL2 != null)
                _spMeterCurrentL2.SendValue(null);
            if (_spMeterCurrentL3 != null)
                _spMeterCurrentL3.SendValue(null);
            if (_spMeterPhaseInUseL1 != null)
                _spMeterPhaseInUseL1.SendValue(null);
            if (_spMeterPhaseInUseL2 != null)
                _spMeterPhaseInUseL2.SendValue(null);
            if (_spMeterPhaseInUseL3 != null)
                _spMeterPhaseInUseL3.SendValue(null);
            if (_spMeterCurrentPhaseMax != null)
                _spMeterCurrentPhaseMax.SendValue(null);
            if (_spMeterPowerImportOverallOutlet != null)
                _spMeterPowerImportOverallOutlet.SendValue(null);
            if (_spMeterPowerImportOverallInlet != null)
                _spMeterPowerImportOverallInlet.SendValue(null);

        }

        /// <summary>
        /// Clears almost every output before the bridge moves to another station or connector. It
        /// sets InUse to false and sends null to everything else listed. IsDC and the Debug output
        /// are not touched.
        /// </summary>
        private void ResetSps()
        {
            if (_spInUse != null)
                _spInUse.SendValue(false);
            if (_spChargePowerPlotFile != null)
                _spChargePowerPlotFile.SendValue(null);
            if (_spChargePowerPlotUrl != null)
                _spChargePowerPlotUrl.SendValue(null);
            if (_spStateNumber != null)
                _spStateNumber.SendValue(null);
            if (_spStateNumberOcpp != null)
                _spStateNumberOcpp.SendValue(null);
            if (_spStateText != null)
                _spStateText.SendValue(null);
            if (_spPreferredChargePoint != null)
                _spPreferredChargePoint.SendValue(null);
            if (_spEnabled != null)
                _spEnabled.SendValue(null);
            if (_spErrorNumber != null)
                _spErrorNumber.SendValue(null);
            if (_spErrorText != null)
                _spErrorText.SendValue(null);
            if (_spVendorErrorCode != null)
                _spVendorErrorCode.SendValue(null);
            if (_spStateAvailable != null)
                _spStateAvailable.SendValue(null);
            if (_spStateCharging != null)
                _spStateCharging.SendValue(null);

            if (_spRequestChargeCurrent != null)
                _spRequestChargeCurrent.SendValue(null);
            if (_spRequestChargePower != null)
                _spRequestChargePower.SendValue(null);
            if (_spRequestUnlockConector != null)
                _spRequestUnlockConector.SendValue(null);
            if (_spRequestStartTransaction != null)
                _spRequestStartTransaction.SendValue(null);
            if (_spRequestStopTransaction != null)
                _spRequestStopTransaction.SendValue(null);
            if (_spCalendarEditor != null)
                _spCalendarEditor.SendValue(null);

            if (_spStationId != null)
                _spStationId.SendValue(null);
            if (_spStationOnOff != null)
                _spStationOnOff.SendValue(null);
            if (_spBackendDefined != null)
                _spBackendDefined.SendValue(null);
            if (_spMeterSoC != null)
                _spMeterSoC.SendValue(null);
            if (_spStationConnected != null)
                _spStationConnected.SendValue(null);
            if (_spBackendConnected != null)
                _spBackendConnected.SendValue(null);

            if (_spMeterVoltageOverall != null)
                _spMeterVoltageOverall.SendValue(null);
            if (_spMeterCurrentOverall != null)
                _spMeterCurrentOverall.SendValue(null);
            if (_spMeterVoltageL1N != null)
                _spMeterVoltageL1N.SendValue(null);
            if (_spMeterVoltageL2N != null)
                _spMeterVoltageL2N.SendValue(null);
            if (_spMeterVoltageL3N != null)
                _spMeterVoltageL3N.SendValue(null);
            if (_spMeterCurrentL1 != null)
                _spMeterCurrentL1.SendValue(null);
            if (_spMeterCurrentL2 != null)
                _spMeterCurrentL2.SendValue(null);
            if (_spMeterCurrentL3 != null)
                _spMeterCurrentL3.SendValue(null);
            if (_spMeterPhaseInUseL1 != null)
                _spMeterPhaseInUseL1.SendValue(null);
            if (_spMeterPhaseInUseL2 != null)
                _spMeterPhaseInUseL2.SendValue(null);
            if (_spMeterPhaseInUseL3 != null)
                _spMeterPhaseInUseL3.SendValue(null);
            if (_spMeterCurrentPhaseMax != null)
                _spMeterCurrentPhaseMax.SendValue(null);
            if (_spMeterPowerImportOverallOutlet != null)
                _spMeterPowerImportOverallOutlet.SendValue(null);
            if (_spMeterPowerImportOverallInlet != null)
                _spMeterPowerImportOverallInlet.SendValue(null);

            if (_spFWVersion != null)
                _spFWVersion.SendValue(null);
            if (_spSerial != null)
                _spSerial.SendValue(null);

            if (_spAuthorizationActive != null)
                _spAuthorizationActive.SendValue(null);

            if (_spLastAcceptedIdTag != null)
                _spLastAcceptedIdTag.SendValue(null);
            if (_spLastRejectedIdTag != null)
                _spLastRejectedIdTag.SendValue(null);

            if (_spTransactionEnergyTransfered != null)
                _spTransactionEnergyTransfered.SendValue(null);
            if (_spMeterTotal != null)
                _spMeterTotal.SendValue(null);
            if (_spMeterTotalReal != null)
                _spMeterTotalReal.SendValue(null);
        }

        /// <summary>
        /// Only string values are forwarded. The message carries the current station name and
        /// connector, so it reaches the station this bridge is bound to now.
        /// </summary>
        private void SpHandler_StationId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                ChargeStationBridgeData csbData = new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, _Property_StationName, _Property_ConnectorId);
                csbData.DataKey = ChargeStationBridgeDataKeys.StationId_;
                csbData.DataValue = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (_spOCPP != null)
                    _spOCPP.SendValue(csbData);
            }
        }

        /// <summary>
        /// Only boolean values are forwarded. They go to the current station as a StationOnOff
        /// message, and any other type is ignored.
        /// </summary>
        private void SpHandler_StationOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                ChargeStationBridgeData csbData = new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, _Property_StationName, _Property_ConnectorId);
                csbData.DataKey = ChargeStationBridgeDataKeys.StationOnOff;
                csbData.DataValue = value;
                if (_spOCPP != null)
                    _spOCPP.SendValue(csbData);
            }
        }

        /// <summary>
        /// A boolean switches authorization at the station. A matching update from the station
        /// later appears on this same property through SpHandler_OCPP.
        /// </summary>
        private void SpHandler_Authorization(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                ChargeStationBridgeData csbData = new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, _Property_StationName, _Property_ConnectorId);
                csbData.DataKey = ChargeStationBridgeDataKeys.AuthorizationActive;
                csbData.DataValue = value;
                if (_spOCPP != null)
                    _spOCPP.SendValue(csbData);
            }
        }

        /// <summary>
        /// The type check is exact, so only a CalendarToEditorData instance is forwarded. Null,
        /// other types and any exception are silently ignored.
        /// </summary>
        private void SpHandler_Calendar(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (value != null && value.GetType() == typeof(CalendarToEditorData))
                {
                    ChargeStationBridgeData csbData = new ChargeStationBridgeData(ChargeStationBridgeDataSender.ChargeStationBridgeComponent, _Property_StationName, _Property_ConnectorId);
                    csbData.DataKey = ChargeStationBridgeDataKeys.CalendarEditor;
                    csbData.DataValue = value;
                    if (_spOCPP != null)
                        _spOCPP.SendValue(csbData);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears StopRequested and sends the Subscription for the current station name and
        /// connector. A failure is sent to the Debug property and also written to the trace at
        /// error level. It always runs on a background task started by
        /// SendValuesAfterAllComponentsAreTurnedOn or SPHandler_DriverOnOff.
        /// </summary>
        private void InitChargeStationBridge()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int dt = Environment.TickCount;

            //init now!
            StopRequested = false;
            try
            {
                SendSubscription();
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing ChargeStationBridge: " + e.Message, true);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, (Environment.TickCount - dt)));
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Publishes the message to the Debug property unless it is marked verboseOnly while
        /// Verbose is off. If traceLog is set, the message is also written to the trace at error
        /// level with a ChargeStationBridge prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {

            if (!verboseOnly || Verbose)
            {
                string msg = message;
                if (_spOutDebug != null) _spOutDebug.SendValue(msg);
                if (traceLog)
                    SimpleTrace.Error("ChargeStationBridge: " + message);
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

        #endregion Eigene_Methoden
    }
}
