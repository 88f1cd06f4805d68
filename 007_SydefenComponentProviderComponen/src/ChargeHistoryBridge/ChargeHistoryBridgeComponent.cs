/*
 * Links one id tag or station name to a charge-history provider over the "Connection" shared
 * property, then republishes what comes back as output shared properties: session history, energy
 * totals and consumption plot file paths and URLs. AfterLoad and TurnOn read the stored settings,
 * and SendValuesAfterAllComponentsAreTurnedOn starts a background task that sends a subscription
 * request. TurnOff, Dispose, SimulationOff and switching the driver off each queue CleanUp, which
 * sends the matching unsubscription. Incoming history replaces the cached sorted history, and the
 * previous, next and transaction-id inputs step through that cache. Energy outputs add the
 * finished sessions' totals to the live readings kept per running transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Web;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Enumerations;
using Sydefen.Component.Definitions.HelperClasses;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using Sydefen.Utils;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Sydefen.Definitions.ChargeHistoryBridge;

namespace Sydefen.ComponentProvider.Components.ChargeHistoryBridge
{
    public class ChargeHistoryBridgeComponent : SydefenComponent, IDataConfigAccess
    {
        private bool? _lastResult;

        /// <summary>
        /// Set to true by CleanUp and back to false by InitChargeHistoryBridge.
        /// </summary>
        private bool StopRequested;

        /// <summary>
        /// Driven by the DebugVerbose input; PrintMessageToDebugSp drops messages marked
        /// verboseOnly while this is false.
        /// </summary>
        private bool Verbose;

        /// <summary>
        /// Starts true but is overwritten from the DriverOnOff property in AfterLoad and TurnOn;
        /// while false, every inbound handler except the two on/off and verbose ones returns at
        /// once.
        /// </summary>
        private bool DriverActivated = true;

        private SharedProperty _spOutDebug;

        private SharedProperty _spInVerbose;

        private SharedProperty _spInOutDriverOnOff;

        private SharedProperty _spConnection;

        private SharedProperty _spIdTag;

        private SharedProperty _spConsumptionPlotLocalFileCurrentMonth;

        private SharedProperty _spConsumptionPlotHttpUrlCurrentMonth;

        private SharedProperty _spConsumptionPlotLocalFileLastMonth;

        private SharedProperty _spConsumptionPlotHttpUrlLastMonth;

        private SharedProperty _spConsumptionPlotLocalFileCurrentYear;

        private SharedProperty _spConsumptionPlotHttpUrlCurrentYear;

        private SharedProperty _spConsumptionPlotLocalFileLastYear;

        private SharedProperty _spConsumptionPlotHttpUrlLastYear;

        private SharedProperty _spConsumptionPlotLocalFileAllYears;

        private SharedProperty _spConsumptionPlotHttpUrlAllYears;

        private SharedProperty _spName;

        private SharedProperty _spEnergyLastSession;

        private SharedProperty _spEnergyTotal;

        private SharedProperty _spEnergyCurrentMonth;

        private SharedProperty _spEnergyLastMonth;

        private SharedProperty _spHistory_PreviousSession;

        private SharedProperty _spHistory_NextSession;

        private SharedProperty _spHistory_TransactionId;

        private SharedProperty _spHistory_TransactionIds;

        private SharedProperty _spHistory_TransactionIdIndex;

        private SharedProperty _spHistory_SessionStarted;

        private SharedProperty _spHistory_SessionEnded;

        private SharedProperty _spHistory_SessionStartedFormatted;

        private SharedProperty _spHistory_SessionEndedFormatted;

        private SharedProperty _spHistory_SessionStation;

        private SharedProperty _spHistory_SessionIdTag;

        private SharedProperty _spHistory_SessionConnector;

        private SharedProperty _spHistory_SessionMeterStart;

        private SharedProperty _spHistory_SessionMeterEnd;

        private SharedProperty _spHistory_SessionMeterTransfered;

        /// <summary>
        /// Working copy of the IdTag property used for subscriptions; incoming data whose
        /// IdTagOrStationName differs from it is ignored.
        /// </summary>
        private string IdTagOrStationName = "";

        /// <summary>
        /// Sent with every subscription and unsubscription request; it is copied from the property
        /// only in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool IsStationName;

        private Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager _RTConfigValues;

        /// <summary>
        /// Key in _history of the record last published by SendRecordToSp, so energy updates can
        /// patch that cached record.
        /// </summary>
        private DateTime? currentShownTransactionIdTimestamp = null;

        /// <summary>
        /// Latest energy per transaction id for sessions whose history record does not yet show a
        /// positive MeterTransfered; its sum is added to the total and current-month outputs.
        /// </summary>
        private Dictionary<long, double> runningSessionEnergy = new Dictionary<long, double>();

        /// <summary>
        /// Sum over finished history records in the current month, recomputed by
        /// SendEnergyDataToSps without the running sessions.
        /// </summary>
        private long energyCurrentMonth = 0;

        /// <summary>
        /// Sum of every positive MeterTransfered in the history, recomputed by SendEnergyDataToSps
        /// without the running sessions.
        /// </summary>
        private long energyTotal = 0;

        /// <summary>
        /// History keyed and ordered by timestamp, oldest first; a HistoryData message replaces it
        /// whole rather than merging into it.
        /// </summary>
        SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> _history = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>();

        /// <summary>
        /// Copy of the _history keys in the same order, so an index from IndexOfKey selects the
        /// same record here when stepping previous or next.
        /// </summary>
        private List<DateTime> _transactionTimestamps = new List<DateTime>();

        /// <summary>
        /// Maps a transaction id to its timestamp key; when an id appears more than once, the
        /// earliest timestamp is kept because later duplicates are skipped.
        /// </summary>
        private Dictionary<long, DateTime> _transactionIdsToTimestampMap = new Dictionary<long, DateTime>();

        /// <summary>
        /// Zero-based position in _history of the shown record; -1 means nothing has been shown
        /// yet.
        /// </summary>
        private int currentHistoryIndex = -1;

        /// <summary>
        /// Transaction id of the newest history record; energy updates for this id also refresh
        /// EnergyLastSession.
        /// </summary>
        private long latestTransactionId = -1;

        private long currentShownTransactionId = -1;

        public ChargeHistoryBridgeComponent()
        {
        }

        /// <summary>
        /// Stored in the component property "IdTag", the one name GetPropertyNames offers to the
        /// config store.
        /// </summary>
        public string _Property_IdTagOrStationName
        {
            get
            {
                return (string)GetValue("IdTag");
            }
            set
            {
                SetValue("IdTag", (object)value);
            }
        }

        public bool _Property_UseStationName
        {
            get
            {
                return (bool)GetValue("UseStationName");
            }
            set
            {
                SetValue("UseStationName", (object)value);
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
                SetValue("DriverOnOff", (object)value);
            }
        }

        /// <summary>
        /// Until this is called, ConfigValuesStore does nothing and ConfigValuesLoad cannot be
        /// used.
        /// </summary>
        public void ConnectToRTConfigDataStore(Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads the value under this component's AutoIncrementID and the given name; unlike
        /// ConfigValuesStore it does not test for a missing store, so it needs one connected first.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        /// <summary>
        /// When no store is connected the value is silently not saved.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        public Sydefen.Definitions.Common.StringList GetPropertyNames()
        {
            Sydefen.Definitions.Common.StringList retList = new Sydefen.Definitions.Common.StringList
            {
                "IdTag"
            };
            return retList;
        }

        /// <summary>
        /// Registers the three persisted properties with their defaults, then the shared
        /// properties: inputs get a handler, while the outputs are registered with a null request
        /// delegate and are only ever pushed with SendValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("IdTag", typeof(string), 0, "t.b.d.");
            AddProperty("UseStationName", typeof(bool), 0, (object)false);
            AddProperty("DriverOnOff", typeof(bool), 0, (object)false);
            // Accepts a plain bool or a DataPointBooleanValue; SPHandler_DriverOnOff starts or
            // stops the subscription when the state actually changes.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DriverOnOff);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DebugVerbose);
            _spIdTag = SharedProperties.AddSharedProperty(GetID, "SpIdTag", typeof(string), new Type[] { typeof(string) }, SpHandler_IdTag, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true, false);
            // One two-way channel carries both the outgoing subscription requests and the incoming
            // history, energy and plot messages.
            _spConnection = SharedProperties.AddSharedProperty(GetID, "Connection", typeof(ChargeHistoryBridgeData), new Type[] { typeof(ChargeHistoryBridgeData) }, SpHandler_Connection);
            _spName = SharedProperties.AddSharedProperty(GetID, "SpName", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spEnergyLastSession = SharedProperties.AddSharedProperty(GetID, "EnergyLastSession", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spEnergyTotal = SharedProperties.AddSharedProperty(GetID, "EnergyTotal", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spEnergyCurrentMonth = SharedProperties.AddSharedProperty(GetID, "EnergyCurrentMonth", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spEnergyLastMonth = SharedProperties.AddSharedProperty(GetID, "EnergyLastMonth", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            // The previous and next inputs accept any value type; only the arrival of a value
            // matters.
            _spHistory_PreviousSession = SharedProperties.AddSharedProperty(GetID, "History_PreviousSession", null, new Type[] { typeof(object) }, SpHandler_SpHandler_TransactionIdPrevious);
            _spHistory_NextSession = SharedProperties.AddSharedProperty(GetID, "History_NextSession", null, new Type[] { typeof(object) }, SpHandler_SpHandler_TransactionIdNext);
            _spHistory_TransactionId = SharedProperties.AddSharedProperty(GetID, "History_TransactionId", typeof(uint), new Type[] { typeof(uint) }, SpHandler_TransactionId);
            _spHistory_TransactionIdIndex = SharedProperties.AddSharedProperty(GetID, "History_TransactionIdIndex", typeof(uint), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_TransactionIds = SharedProperties.AddSharedProperty(GetID, "History_TransactionIds", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionStarted = SharedProperties.AddSharedProperty(GetID, "History_SessionStarted", typeof(DateTime), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionEnded = SharedProperties.AddSharedProperty(GetID, "History_SessionEnded", typeof(DateTime), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionStartedFormatted = SharedProperties.AddSharedProperty(GetID, "History_SessionStartedFormatted", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionEndedFormatted = SharedProperties.AddSharedProperty(GetID, "History_SessionEndedFormatted", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionStation = SharedProperties.AddSharedProperty(GetID, "History_SessionStation", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionIdTag = SharedProperties.AddSharedProperty(GetID, "History_SessionIdTag", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionConnector = SharedProperties.AddSharedProperty(GetID, "History_SessionConnector", typeof(int), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionMeterStart = SharedProperties.AddSharedProperty(GetID, "History_SessionMeterStart", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionMeterEnd = SharedProperties.AddSharedProperty(GetID, "History_SessionMeterEnd", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spHistory_SessionMeterTransfered = SharedProperties.AddSharedProperty(GetID, "History_SessionMeterTransfered", typeof(double), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotLocalFileCurrentMonth = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotLocalFileCurrentMonth", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotHttpUrlCurrentMonth = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotHttpUrlCurrentMonth", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotLocalFileLastMonth = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotLocalFileLastMonth", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotHttpUrlLastMonth = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotHttpUrlLastMonth", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotLocalFileCurrentYear = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotLocalFileCurrentYear", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotHttpUrlCurrentYear = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotHttpUrlCurrentYear", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotLocalFileLastYear = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotLocalFileLastYear", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotHttpUrlLastYear = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotHttpUrlLastYear", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotLocalFileAllYears = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotLocalFileAllYears", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _spConsumptionPlotHttpUrlAllYears = SharedProperties.AddSharedProperty(GetID, "ConsumptionPlotHttpUrlAllYears", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
        }

        /// <summary>
        /// Copies the properties into the working fields before the background task starts, so the
        /// subscription goes out with the current id and mode; the driver state and id are then
        /// echoed to their shared properties.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            IdTagOrStationName = _Property_IdTagOrStationName;
            IsStationName = _Property_UseStationName;
            if (DriverActivated)
            {
                Task.Factory.StartNew(delegate
                {
                    InitChargeHistoryBridge();
                });
            }
            _spInOutDriverOnOff?.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(DriverActivated));
            _spIdTag?.SendValue(IdTagOrStationName);
        }

        /// <summary>
        /// Only a non-empty display name is applied to the shared property that has the given
        /// internal name.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (!(string.IsNullOrEmpty(spName) | (object)spinf == null))
            {
                SharedProperty sharedPropertyByInternalName = base.SharedProperties.GetSharedPropertyByInternalName(spName);
                if ((object)sharedPropertyByInternalName != null && !string.IsNullOrEmpty(spinf.DisplayName))
                {
                    sharedPropertyByInternalName.DisplayName = spinf.DisplayName;
                }
            }
        }

        /// <summary>
        /// Builds the text before the last underscore, plus "#", plus the resource text for
        /// resKeySuffix; for example "Energy_Total" with resource text "Sum" gives "Energy#Sum". An
        /// empty resource text, or a name without an underscore (Substring then throws on index
        /// -1), returns spName unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string left;
            try
            {
                int num = spName.LastIndexOf("_", StringComparison.Ordinal);
                left = spName.Substring(0, num) + "#";
                string @string = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(@string))
                {
                    left += @string;
                }
                else
                {
                    left = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                left = spName;
            }
            return left;
        }

        /// <summary>
        /// CleanUp runs on a pool task, so the unsubscription may still go out after
        /// base.SimulationOff has returned.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew((Action)delegate
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Any failure while sending the unsubscription is only traced, so shutdown goes on; the
        /// trace records how many milliseconds the cleanup took.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + base.Name);
            int tickCount = Environment.TickCount;
            try
            {
                StopRequested = true;
                SendUnSubscription(IdTagOrStationName, IsStationName);
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {base.Name} -> {Environment.TickCount - tickCount}ms");
            PrintMessageToDebugSp("Clean up done.");
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        /// <summary>
        /// A stored IdTag overrides the property only when it is a string; the driver flag is then
        /// taken from the property.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            object obj = ConfigValuesLoad("IdTag");
            if (obj != null && obj.GetType() == typeof(string))
            {
                _Property_IdTagOrStationName = obj as string;
            }
            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew((Action)delegate
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Only refreshes the driver flag; the subscription itself is sent later, from
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew((Action)delegate
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first try; the three local properties are handled only when it
        /// reports the name as not handled.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool num = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!num)
            {
                if (string.Equals(sInternalPropertyName, "DriverOnOff"))
                {
                    num = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (string.Equals(sInternalPropertyName, "UseStationName"))
                {
                    num = TriggerUseStationName(value, ref errorMessage);
                }
                else if (string.Equals(sInternalPropertyName, "IdTag"))
                {
                    num = TriggerIdTag(value, ref errorMessage);
                }
            }
            return num;
        }

        /// <summary>
        /// A value Convert.ToBoolean rejects, such as "yes", leaves the property unchanged and
        /// returns false with the exception message. The working IsStationName field is not updated
        /// here.
        /// </summary>
        private bool TriggerUseStationName(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_UseStationName = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
                return result;
            }
            return result;
        }

        /// <summary>
        /// Changes only the stored property; the working id and the subscription follow it only
        /// after SpHandler_IdTag or the next SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool TriggerIdTag(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_IdTagOrStationName = Convert.ToString(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
                return result;
            }
            return result;
        }

        /// <summary>
        /// Updates the flag that the handlers check, but unlike SPHandler_DriverOnOff it neither
        /// starts nor stops the subscription.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
                return result;
            }
            return result;
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on a change of state: off to on queues InitChargeHistoryBridge, on to off
        /// queues CleanUp, and a repeated value just stores the flag again.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool flag = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (flag && !DriverActivated)
                {
                    Task.Factory.StartNew((Action)delegate
                    {
                        InitChargeHistoryBridge();
                    });
                }
                else if (!flag && DriverActivated)
                {
                    Task.Factory.StartNew((Action)delegate
                    {
                        CleanUp();
                    });
                }
                DriverActivated = flag;
            }
        }

        /// <summary>
        /// Main inbound dispatcher for the connection channel. Messages this component sent itself
        /// are echoed back and are dropped by the Sender check, NotAvailable triggers a new
        /// subscription, and every other key is accepted only for the current id. Any exception
        /// while processing is swallowed by the outer catch.
        /// </summary>
        private void SpHandler_Connection(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            // A failed cast leaves data null, so the null check below ends the call after the
            // error has been traced.
            ChargeHistoryBridgeData data = null;
            try
            {
                data = (ChargeHistoryBridgeData)value;
            }
            catch
            {
                SimpleTrace.Error("ChargeHistoryBridge - Error converting Shared Property <OCPPConnection>");
            }
            try
            {
                if (data is null)
                {
                    return;
                }
                if (data.Sender == ChargeHistoryBridgeDataSender.ChargeHistoryBridge)
                {
                    return;
                }
                if (data.DataKey == ChargeHistoryBridgeDataKeys.None)
                {
                    return;
                }
                else if (data.DataKey == ChargeHistoryBridgeDataKeys.NotAvailable)
                {
                    SendSubscription(IdTagOrStationName, IsStationName);
                    return;
                }
                if (!data.IdTagOrStationName.Equals(IdTagOrStationName))
                {
                    return;
                }
                switch (data.DataKey)
                {
                    case ChargeHistoryBridgeDataKeys.HistoryData:
                        {
                            // The type must match exactly; any other payload type is ignored and
                            // the cache is left as it was.
                            if (data.DataValue.GetType() != typeof(SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>))
                            {
                                break;
                            }
                            this._history = (SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>)data.DataValue;
                            PrintMessageToDebugSp($"Received history data with {_history.Count} entries.");
                            // The index list and the id map are rebuilt together from the new keys
                            // so that navigation and id lookup stay consistent with _history.
                            this._transactionTimestamps = new List<DateTime>(this._history.Keys);
                            this._transactionIdsToTimestampMap = new Dictionary<long, DateTime>();
                            foreach (DateTime item in this._history.Keys)
                            {
                                if (!this._transactionIdsToTimestampMap.ContainsKey(this._history[item].TransactionId))
                                {
                                    this._transactionIdsToTimestampMap.Add(this._history[item].TransactionId, item);
                                }
                                // Once a finished record reports its energy, the live reading for
                                // it is dropped so that the totals do not count the same session
                                // twice.
                                if (this.runningSessionEnergy.ContainsKey(this._history[item].TransactionId) && this._history[item].MeterTransfered > 0)
                                {
                                    this.runningSessionEnergy.Remove(this._history[item].TransactionId);
                                }
                            }
                            // Running sessions were pruned above, before SendEnergyDataToSps adds
                            // the remaining live readings onto the recomputed totals.
                            SendTransactionIds();
                            SendEnergyDataToSps();
                            // The newest record becomes both the latest and the shown one, so any
                            // earlier navigation is reset; an empty history instead clears every
                            // output.
                            if (this._history != null && this._history.Count > 0)
                            {
                                DateTime lastTimestamp = this._history.Keys.Last();
                                this.latestTransactionId = this._history[lastTimestamp].TransactionId;
                                this.SendRecordToSp(lastTimestamp);
                            }
                            else
                            {
                                ResetSps();
                            }
                            break;
                        }
                    case ChargeHistoryBridgeDataKeys.EnergyUpdate:
                        {
                            if (data.DataValue != null && data.DataValue.GetType() == typeof(string))
                            {
                                // Payload format is "id;transactionId;energy", e.g. "Tag1;42;3.5"
                                // gives transaction 42 and 3.5. double.TryParse uses the current
                                // culture, and a negative energy is clamped to 0.
                                string[] energyUpdateArray = ((string)data.DataValue).Split(new char[] { ';' });
                                if (energyUpdateArray.Length == 3 && energyUpdateArray[0].Equals(IdTagOrStationName))
                                {
                                    long transactionId;
                                    double sessionEnergy;
                                    if (long.TryParse(energyUpdateArray[1], out transactionId) && double.TryParse(energyUpdateArray[2], out sessionEnergy))
                                    {
                                        if (sessionEnergy < 0)
                                        {
                                            sessionEnergy = 0;
                                        }
                                        if (this.latestTransactionId.Equals(transactionId))
                                        {
                                            this._spEnergyLastSession?.SendValue(sessionEnergy);
                                        }
                                        if (!this.runningSessionEnergy.ContainsKey(transactionId))
                                        {
                                            this.runningSessionEnergy.Add(transactionId, sessionEnergy);
                                        }
                                        else
                                        {
                                            this.runningSessionEnergy[transactionId] = sessionEnergy;
                                        }
                                        // Example: energyCurrentMonth 1200 with running readings
                                        // {42: 3.5, 43: 10} publishes 1213.5.
                                        this._spEnergyCurrentMonth?.SendValue(this.energyCurrentMonth + this.runningSessionEnergy.Values.Sum());
                                        this._spEnergyTotal?.SendValue(this.energyTotal + this.runningSessionEnergy.Values.Sum());
                                        // Patches the cached record only when the update is for
                                        // the record on display, so stepping away and back still
                                        // shows the live values.
                                        if (this.currentShownTransactionIdTimestamp.HasValue && this._history.ContainsKey(this.currentShownTransactionIdTimestamp.Value) && this.currentShownTransactionId.Equals(transactionId))
                                        {
                                            // Convert.ToUInt32 rounds to the nearest integer,
                                            // halves to even, so 3.5 is stored as 4 while the
                                            // published value stays 3.5.
                                            this._history[currentShownTransactionIdTimestamp.Value].MeterTransfered = Convert.ToUInt32(sessionEnergy);
                                            if (this.currentShownTransactionId.Equals(transactionId))
                                            {
                                                this._spHistory_SessionMeterTransfered?.SendValue(sessionEnergy);
                                            }
                                            if (this._history[currentShownTransactionIdTimestamp.Value].MeterStart != null)
                                            {
                                                // With MeterStart 1000 and energy 3.5, the cached
                                                // MeterEnd becomes 1004 while the published MeterEnd
                                                // is 1003.5.
                                                this._history[currentShownTransactionIdTimestamp.Value].MeterEnd = this._history[currentShownTransactionIdTimestamp.Value].MeterStart + Convert.ToUInt32(sessionEnergy);
                                                if (this.currentShownTransactionId.Equals(transactionId))
                                                {
                                                    this._spHistory_SessionMeterEnd?.SendValue((double)this._history[currentShownTransactionIdTimestamp.Value].MeterStart + sessionEnergy);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case ChargeHistoryBridgeDataKeys.PlotFilesWriteBackAfterSingleSession:
                        {
                            if (data.DataValue != null && data.DataValue.GetType() == typeof(string))
                            {
                                string[] plotFileInfos = ((string)data.DataValue).Split(new char[] { ';' });
                                // The field count must equal PlotFileInfos.Cnt and field 0 must
                                // match the current id; each output then takes the field at its
                                // enum position.
                                if (plotFileInfos.Length == (int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.Cnt && plotFileInfos[0].Equals(IdTagOrStationName))
                                {
                                    this._spConsumptionPlotLocalFileCurrentMonth?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.CurrentMonthFilePath]);
                                    this._spConsumptionPlotHttpUrlCurrentMonth?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.CurrentMonthFileHttpUrl]);
                                    this._spConsumptionPlotLocalFileCurrentYear?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.CurrentYearFilePath]);
                                    this._spConsumptionPlotHttpUrlCurrentYear?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.CurrentYearFileHttpUrl]);
                                    this._spConsumptionPlotLocalFileLastMonth?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.LastMonthFilePath]);
                                    this._spConsumptionPlotHttpUrlLastMonth?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.LastMonthFileHttpUrl]);
                                    this._spConsumptionPlotLocalFileLastYear?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.LastYearFilePath]);
                                    this._spConsumptionPlotHttpUrlLastYear?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.LastYearFileHttpUrl]);
                                    this._spConsumptionPlotLocalFileAllYears?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.AllYearsFilePath]);
                                    this._spConsumptionPlotHttpUrlAllYears?.SendValue(plotFileInfos[(int)ChargeHistoryBridgeData.HistoryRecord.PlotFileInfos.AllYearsFileHttpUrl]);
                                }
                            }
                            break;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both requests carry the id and the station-name flag; the provider's replies come back
        /// through SpHandler_Connection.
        /// </summary>
        private void SendSubscription(string id, bool isStationName)
        {
            this._spConnection?.SendValue(new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.ChargeHistoryBridge, id, isStationName) { DataKey = ChargeHistoryBridgeDataKeys.SubscriptionRequest });
        }

        private void SendUnSubscription(string id, bool isStationName)
        {
            this._spConnection?.SendValue(new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.ChargeHistoryBridge, id, isStationName) { DataKey = ChargeHistoryBridgeDataKeys.UnsubscriptionRequest });
        }

        /// <summary>
        /// Recomputes the sums from the cached history, counting only records with a positive
        /// MeterTransfered. Month buckets use FinishedTimestamp against local time, so a record
        /// without a finish time counts toward the total only. The last-session and last-month
        /// values do not include live readings.
        /// </summary>
        private void SendEnergyDataToSps()
        {
            DateTime now = System.DateTime.Now;
            long lastSessionEnergy = 0;
            long lastMonthEnergy = 0;
            this.energyCurrentMonth = 0;
            this.energyTotal = 0;
            if (this._history != null && this._history.Count > 0)
            {
                foreach (ChargeHistoryBridgeData.HistoryRecord record in this._history.Values)
                {
                    if (record.MeterTransfered != null && record.MeterTransfered > 0)
                    {
                        this.energyTotal += (long)record.MeterTransfered;
                        if (record.FinishedTimestamp != null && record.FinishedTimestamp != DateTime.MinValue)
                        {
                            DateTime sessionTimestamp = (DateTime)record.FinishedTimestamp;
                            if (now.Year.Equals(sessionTimestamp.Year))
                            {
                                if (now.Month.Equals(sessionTimestamp.Month))
                                {
                                    this.energyCurrentMonth += (long)record.MeterTransfered;
                                }
                            }
                            // AddMonths(-1) crosses year boundaries, so in January the last-month
                            // bucket matches December of the previous year.
                            DateTime nowMinusOneMonth = now.AddMonths(-1);
                            if (nowMinusOneMonth.Year.Equals(sessionTimestamp.Year))
                            {
                                if (nowMinusOneMonth.Month.Equals(sessionTimestamp.Month))
                                {
                                    lastMonthEnergy += (long)record.MeterTransfered;
                                }
                            }
                        }
                    }
                }
                // Last-session energy comes from the newest record by key, and is 0 when that
                // record reports nothing positive.
                long? lastRecordMeterTransfered = this._history[this._history.Keys[this._history.Count - 1]].MeterTransfered;
                if (lastRecordMeterTransfered != null && lastRecordMeterTransfered > 0)
                {
                    lastSessionEnergy = (long)lastRecordMeterTransfered;
                }
            }
            this._spEnergyLastMonth?.SendValue(lastMonthEnergy);
            this._spEnergyLastSession?.SendValue(lastSessionEnergy);
            this._spEnergyTotal?.SendValue(this.energyTotal + this.runningSessionEnergy.Values.Sum());
            this._spEnergyCurrentMonth?.SendValue(this.energyCurrentMonth + this.runningSessionEnergy.Values.Sum());
        }

        /// <summary>
        /// Produces a header row, then one "timestamp&lt;TAB&gt;id" row per record, oldest first.
        /// The text never starts empty, so a CRLF goes before every record row. Timestamps use the
        /// default DateTime string format of the current culture.
        /// </summary>
        private void SendTransactionIds()
        {
            string transactionIdsText = "Timestamp\tTransaction ID";
            if (this._history != null)
            {
                foreach (DateTime timestamp in this._history.Keys)
                {
                    if (transactionIdsText != "")
                    {
                        transactionIdsText += "\r\n";
                    }
                    transactionIdsText += $"{timestamp}\t{this._history[timestamp].TransactionId}";
                }
            }
            this._spHistory_TransactionIds?.SendValue(transactionIdsText);
        }

        /// <summary>
        /// Ids that are not in the map are ignored, so nothing changes on screen.
        /// </summary>
        private void SendRecordToSp(long transactionId)
        {
            if (this._transactionIdsToTimestampMap.ContainsKey(transactionId))
            {
                this.SendRecordToSp(this._transactionIdsToTimestampMap[transactionId]);
            }
        }

        /// <summary>
        /// Records which entry is shown, then pushes every field of it. The index output is 1-based
        /// and is sent only when the position changed, so the first record shows as 1.
        /// </summary>
        private void SendRecordToSp(DateTime transactionTimestamp)
        {
            if (!this._history.ContainsKey(transactionTimestamp))
            {
                return;
            }
            this.currentShownTransactionId = this._history[transactionTimestamp].TransactionId;
            this.currentShownTransactionIdTimestamp = transactionTimestamp;
            bool indexChanged = this.currentHistoryIndex != this._history.IndexOfKey(transactionTimestamp);
            this.currentHistoryIndex = this._history.IndexOfKey(transactionTimestamp);
            ChargeHistoryBridgeData.HistoryRecord record = this._history[transactionTimestamp];
            this._spName?.SendValue(record.User);
            this._spHistory_TransactionId?.SendValue(record.TransactionId);
            if (indexChanged)
            {
                this._spHistory_TransactionIdIndex?.SendValue(this.currentHistoryIndex + 1);
            }
            this._spHistory_SessionStation?.SendValue(record.StationId);
            this._spHistory_SessionIdTag?.SendValue(record.IdTag);
            this._spHistory_SessionConnector?.SendValue(record.ConnectorId);
            this._spHistory_SessionStarted?.SendValue(record.StartedTimestamp);
            this._spHistory_SessionEnded?.SendValue(record.FinishedTimestamp);
            this._spHistory_SessionStartedFormatted?.SendValue(record.StartedTimestampFormatted);
            this._spHistory_SessionEndedFormatted?.SendValue(record.FinishedTimestampFormatted);
            this._spHistory_SessionMeterStart?.SendValue(record.MeterStart);
            this._spHistory_SessionMeterEnd?.SendValue(record.MeterEnd);
            this._spHistory_SessionMeterTransfered?.SendValue(record.MeterTransfered);
            this.currentShownTransactionId = record.TransactionId;
        }

        /// <summary>
        /// Order matters: outputs and live readings are cleared, the old id is unsubscribed while
        /// the field still holds it, and only then is the new id stored, subscribed and persisted.
        /// </summary>
        private void SpHandler_IdTag(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            if (SydefenValueChecker.IsString(value))
            {
                ResetSps();
                this.runningSessionEnergy.Clear();
                this.SendUnSubscription(IdTagOrStationName, IsStationName);
                _Property_IdTagOrStationName = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                IdTagOrStationName = _Property_IdTagOrStationName;
                this.SendSubscription(IdTagOrStationName, IsStationName);
                ConfigValuesStore("IdTag", _Property_IdTagOrStationName);
            }
        }

        /// <summary>
        /// Moves one step toward older records; nothing happens at index 0 or before anything has
        /// been shown.
        /// </summary>
        private void SpHandler_SpHandler_TransactionIdPrevious(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            if (this.currentHistoryIndex > 0)
            {
                SendRecordToSp(this._transactionTimestamps[this.currentHistoryIndex - 1]);
            }
        }

        /// <summary>
        /// Moves one step toward newer records; from the starting index -1 it shows the oldest
        /// record, and at the newest it does nothing.
        /// </summary>
        private void SpHandler_SpHandler_TransactionIdNext(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            if (this.currentHistoryIndex < this._transactionTimestamps.Count - 1)
            {
                SendRecordToSp(this._transactionTimestamps[this.currentHistoryIndex + 1]);
            }
        }

        /// <summary>
        /// The input is a transaction id, not a list position; zero, a negative number or
        /// unparsable text is ignored.
        /// </summary>
        private void SpHandler_TransactionId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            int parsedTransactionId = -1;
            if (SydefenValueChecker.IsNumeric(value))
            {
                parsedTransactionId = SydefenValueConverter.ConvertToInt32(value).Value;
            }
            else if (SydefenValueChecker.IsString(value))
            {
                int.TryParse((string)value, out parsedTransactionId);
            }
            if (parsedTransactionId > 0)
            {
                SendRecordToSp((long)parsedTransactionId);
            }
        }

        /// <summary>
        /// Clears only the published outputs; the cached history, index and running readings stay
        /// as they are, and the id list is set to an empty string rather than null.
        /// </summary>
        private void ResetSps()
        {
            this._spConsumptionPlotLocalFileCurrentMonth?.SendValue(null);
            this._spConsumptionPlotHttpUrlCurrentMonth?.SendValue(null);
            this._spConsumptionPlotLocalFileLastMonth?.SendValue(null);
            this._spConsumptionPlotHttpUrlLastMonth?.SendValue(null);
            this._spConsumptionPlotLocalFileCurrentYear?.SendValue(null);
            this._spConsumptionPlotHttpUrlCurrentYear?.SendValue(null);
            this._spConsumptionPlotLocalFileLastYear?.SendValue(null);
            this._spConsumptionPlotHttpUrlLastYear?.SendValue(null);
            this._spConsumptionPlotLocalFileAllYears?.SendValue(null);
            this._spConsumptionPlotHttpUrlAllYears?.SendValue(null);

            this._spName?.SendValue(null);
            this._spEnergyLastSession?.SendValue(null);
            this._spEnergyTotal?.SendValue(null);
            this._spEnergyCurrentMonth?.SendValue(null);
            this._spEnergyLastMonth?.SendValue(null);

            this._spHistory_TransactionIdIndex?.SendValue(null);
            this._spHistory_TransactionId?.SendValue(null);
            this._spHistory_SessionStation?.SendValue(null);
            this._spHistory_SessionIdTag?.SendValue(null);
            this._spHistory_SessionConnector?.SendValue(null);
            this._spHistory_SessionStarted?.SendValue(null);
            this._spHistory_SessionEnded?.SendValue(null);
            this._spHistory_SessionStartedFormatted?.SendValue(null);
            this._spHistory_SessionEndedFormatted?.SendValue(null);
            this._spHistory_SessionMeterStart?.SendValue(null);
            this._spHistory_SessionMeterEnd?.SendValue(null);
            this._spHistory_SessionMeterTransfered?.SendValue(null);
            this._spHistory_TransactionIds?.SendValue("");
        }

        /// <summary>
        /// Runs on a pool task; a failure to subscribe goes to both the debug output and the error
        /// trace instead of being thrown.
        /// </summary>
        private void InitChargeHistoryBridge()
        {
            SimpleTrace.Info("Component Init started: " + base.Name);
            int tickCount = Environment.TickCount;
            StopRequested = false;
            try
            {
                SendSubscription(IdTagOrStationName, IsStationName);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing ChargeHistoryBridge: " + ex.Message, traceLog: true);
            }
            SimpleTrace.Info($"Component Init done: {base.Name} -> {Environment.TickCount - tickCount}ms");
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Messages marked verboseOnly are dropped unless Verbose is set; traceLog also writes the
        /// message to the error trace with a component prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                string formattedLine = message;
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(formattedLine);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("ChargeHistoryBridge: " + message);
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
    }
}
