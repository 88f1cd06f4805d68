/*
 * Keeps consumption channels in a ChannelGroup tree, writes their values to a database access
 * layer on a recurring timer or a save trigger, and recalculates trends after each store. Exports
 * of all stored data to a CSV path run once a day or on an external trigger, only on a server.
 * Status texts go out on an output shared property. The lifecycle runs in order:
 * InitStaticProperties creates the properties and the root group, InitDynamicProperties fills the
 * tree from the stored channel list, TurnOn loads runtime values and hooks the timer handler,
 * SendValuesAfterAllComponentsAreTurnedOn starts the timer, and TurnOff writes a final snapshot.
 * _StoreLock serializes stores and bExportRunning keeps exports from overlapping.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.Lists;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.ConsumptionValueStorage;
using Sydefen.Utils.TimeTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Resources;
using System.IO;
using Sydefen.Definitions.Paths;
using Sydefen.Component.Definitions.Info;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.DataPoint;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.Components.ConsumptionValueStorage
{
    /// <summary>
    /// The host passes in a database access through ConnectToDataStore and a runtime config manager
    /// through ConnectToRTConfigDataStore; the channel tree reads and writes through both.
    /// </summary>
    public class ConsumptionValueStorageComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        /// <summary>
        /// _Lock is static, so the access layer of every instance of this component receives the
        /// same lock object.
        /// </summary>
        private ConsumptionValueStorageDatabaseAccessLayer _DatabaseStorage = new ConsumptionValueStorageDatabaseAccessLayer(_Lock);

        /// <summary>
        /// These are created in InitStaticProperties. Monitor, SaveTrigger and TriggerExport have
        /// receive handlers. MasterAlarm and ExportOutput are only sent from here, as a bool alarm
        /// and as status text.
        /// </summary>
        private SharedProperty SPOutMonitor { get; set; }
        private SharedProperty SPTriggerSaving { get; set; }
        private SharedProperty SPMasterAlarm { get; set; }
        private SharedProperty SPTriggerExportInput { get; set; }
        private SharedProperty SPTriggerExportOutput { get; set; }

        /// <summary>
        /// Picks the colours for groups that have no entry in GroupColorList yet.
        /// </summary>
        private Random rnd = new Random();

        /// <summary>
        /// Holds the configured channels under "InputList". ChannelDefinitionLoad replaces the
        /// whole list, and SetChannelsDefinitions reconciles it in place.
        /// </summary>
        [ComponentProperty(eConfigProperty.CHANNELLIST, 2016, 1)]
        public ConsumptionValueStorageChannelList Inputs
        {
            get
            {
                return (ConsumptionValueStorageChannelList)GetValue("InputList");
            }
            set
            {
                SetValue("InputList", value);
            }
        }

        /// <summary>
        /// Defaults to true. It decides whether the timer handler is attached, and whether the save
        /// trigger is ignored.
        /// </summary>
        [ComponentProperty(eConfigProperty.BOOL, 2017, 0)]
        public bool Property_AutomaticSaving
        {
            get
            {
                return (bool)GetValue("AutomaticSaving");
            }

            set
            {
                SetValue("AutomaticSaving", value);
            }
        }

        /// <summary>
        /// Defaults to CV_Channels.csv in the common export folder. If it is empty, ExportAllData
        /// reports that there is no file name and stops.
        /// </summary>
        [ComponentProperty(eConfigProperty.STRING, 2019, 1)]
        public string Property_ExportPath
        {
            get
            {
                return (string)GetValue("ExportPath");
            }

            set
            {
                SetValue("ExportPath", value);
            }
        }

        /// <summary>
        /// Defaults to false. DailyExportAllTask reads it on every timer tick, so a change takes
        /// effect on the next tick.
        /// </summary>
        [ComponentProperty(eConfigProperty.BOOL, 2020, 0)]
        public bool DailyDataExport
        {
            get
            {
                return (bool)GetValue("DailyDataExport");
            }

            set
            {
                SetValue("DailyDataExport", value);
            }
        }

        /// <summary>
        /// Maps each group path to a colour. SetGroupColors adds an entry for every group that has
        /// none, and SendChannelsToMonitor passes the list on.
        /// </summary>
        [ComponentProperty(2021, 1)]
        public GroupChannelColorList GroupColorList
        {
            get
            {
                return (GroupChannelColorList)GetValue("GroupColorList");
            }
            set
            {
                SetValue("GroupColorList", value);
            }
        }
         
         
        /// <summary>
        /// Raises OnReccurenceEvent and supplies CurrentDate as the timestamp for timed stores.
        /// </summary>
        private StopWatchTimer stopWatchTimer = new StopWatchTimer();

        private ChannelGroup _RootGroup;

        /// <summary>
        /// Set only after a store succeeds; a failed store leaves the previous date.
        /// </summary>
        private DateTime? _LastStoreDate = null;
        /// <summary>
        /// StoreChannelsData can run from timer tasks, save-trigger tasks and TurnOff at the same
        /// time, so every store takes this lock.
        /// </summary>
        private object _StoreLock = new object();
       
        /// <summary>
        /// Only its date part is compared with today. The MinValue start makes the first daily
        /// check after start-up export.
        /// </summary>
        private DateTime _TimeOfLastDataExport = DateTime.MinValue;
        /// <summary>
        /// The date returned by the last export, passed back into the next one. A MinValue result
        /// is turned into null.
        /// </summary>
        private DateTime? _LastExportDate = null;
        private ConfigDbAccessManager _RTConfigValues;

        private object _ExportLock = new object();
        private IDatabaseAccess _DBAccess;

        /// <summary>
        /// Set while an export is being awaited. A second request in that time only sends the
        /// running message.
        /// </summary>
        private bool bExportRunning;
        private static object _Lock = new object();

        /// <summary>
        /// Registers the persisted properties with their defaults before the shared properties and
        /// the root group, which depend on the registered ID.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("DailyDataExport", typeof(bool), 0, false);
            AddProperty("AutomaticSaving", typeof(bool), 0, true);
            AddProperty("ExportPath", typeof(string), 1, Path.Combine(PathDef.CommonAppDataExportPath, "CV_Channels.csv"));
            AddProperty("InputList", typeof(ConsumptionValueStorageChannelList), 8, new ConsumptionValueStorageChannelList());
            AddProperty("GroupColorList", typeof(GroupChannelColorList), 1, new GroupChannelColorList());

            SPOutMonitor = SharedProperties.AddSharedProperty(GetID, "ConsumptionValueMonitor", typeof(ConsumptionValueStorageToMonitorData), new Type[] { typeof(ConsumptionValueStorageToMonitorData) }, SPHandler_Monitor, null, true);
            SPTriggerSaving = SharedProperties.AddSharedProperty(GetID, "SaveTrigger", null, new Type[] { typeof(object) }, SpHandler_SaveTrigger, null, true);
            SPMasterAlarm = SharedProperties.AddSharedProperty(GetID, "MasterAlarm", typeof(bool), null, true);
            SPTriggerExportInput = SharedProperties.AddSharedProperty(GetID, "SPTriggerExport", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_TriggerExportInput, null, true);
            SPTriggerExportOutput = SharedProperties.AddSharedProperty(GetID, "SPExportOutput", typeof(string), null, true);
            
            // When the root group invokes its delegate, the node's AmountBudgetAlarm is forwarded
            // on MasterAlarm.
            _RootGroup = new ChannelGroup(GetID, null, null, SharedProperties);
            _RootGroup.Delegate = (n) => 
            {
                SPMasterAlarm.SendValue(n.AmountBudgetAlarm);
            };
        }

        

        /// <summary>
        /// Channels are inserted one by one, and the tree's static properties are set up once after
        /// all inserts. Colours come last, because they need the finished group hierarchy.
        /// ConfigValuesLoad dereferences _RTConfigValues, so the config store must be connected
        /// before this runs.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            ChannelDefinitionLoad();
            foreach (ConsumptionValueStorageChannel channel in Inputs.Values)
            {
                _RootGroup.InsertChannel(channel);
            }
            _RootGroup.InitializeStaticProperties();

            SetGroupColors(_RootGroup);
        }
        /// <summary>
        /// Depth-first: child groups are coloured before their parent. Plain channel nodes are
        /// skipped, and only groups are passed to the recursive call.
        /// </summary>
        private void SetGroupColors(BaseNode node) 
        {
            foreach (BaseNode n in (node as ChannelGroup).Nodes)
            {
                if (n is ChannelGroup)
                {
                    if (((ChannelGroup)n).Nodes.Count() > 0) 
                    {
                        SetGroupColors(n);
                    }
                    // The key is the display name for a top-level group, or the path joined with
                    // "#". For example, group "Heating" under path "Building" gets
                    // "Building#Heating".
                    string path = n.Path.Length == 0 ? n.DisplayName : (n.Path + "#" + n.DisplayName);
                    GroupChannelColor colo = GroupColorList.FirstOrDefault(x => x.Name == path);
                    if (colo != null)
                        ((ChannelGroup)n).GroupColor = colo.GroupColor;
                    else
                    {
                        // A group that was never seen gets a random colour. Adding it to the list
                        // lets later calls with the same list reuse it.
                        Color col = Color.FromRgb((byte)rnd.Next(0,255), (byte)rnd.Next(0, 255), (byte)rnd.Next(0, 255));
                        GroupColorList.Add(new GroupChannelColor()
                        {
                            GroupColor = col,
                            Name = path,
                        });
                        ((ChannelGroup)n).GroupColor = col;
                    }
                        
                }
            }
        }

        /// <summary>
        /// Releases the database layer and detaches the tick handler, so no store runs through a
        /// released layer.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            DisconnectFromDataStore();
            stopWatchTimer.OnReccurenceEvent -= stopWatchTimer_OnReccurenceEvent;
        }

        /// <summary>
        /// Order matters. Stored channel attributes are copied onto the channels first, then the
        /// last counter values load synchronously. Trend values load in a task that is not awaited,
        /// so TurnOn continues while they load.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            RuntimeValues_Load();

            _LastExportDate = GetRTLastExportDate();
            _RootGroup.LoadLastCounterValues(_DatabaseStorage);
            InitializeTrendValues();

            CreateExportFolder();

            if (Property_AutomaticSaving)
            {
                // Removing before adding keeps exactly one subscription, even if TurnOn runs more
                // than once.
                stopWatchTimer.OnReccurenceEvent -= stopWatchTimer_OnReccurenceEvent;
                stopWatchTimer.OnReccurenceEvent += stopWatchTimer_OnReccurenceEvent;
            }

        }

        /// <summary>
        /// Accepts a stored DateTime directly, or parses its string form with the current culture.
        /// Any failure is logged and gives null, as does a missing value.
        /// </summary>
        private DateTime? GetRTLastExportDate()
        {
            DateTime? tmp = null;
            try
            {
                object ldate = GetRTValue("LastExportDate");
                if (ldate != null)
                {
                    if (ldate.GetType() == typeof(DateTime))
                    {
                        tmp = (DateTime)ldate;
                    }
                    else
                    {
                        tmp = DateTime.Parse(ldate.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error($"ConsumptionValueStorage->GetRTLastExportDate() {ex}");
            }

            return tmp;
        }

        private Task InitializeTrendValues()
        {
            return Task.Factory.StartNew(() =>
            {
                _RootGroup.InializeTrendValues(_DatabaseStorage);
            });
        }

        private Task LoadLastCounterValues()
        {
            return Task.Factory.StartNew(() =>
            {
                _RootGroup.LoadLastCounterValues(_DatabaseStorage);
            });
        }

        /// <summary>
        /// Ticks are ignored in the editor. The daily export check runs on every tick, and it is
        /// still gated by its own flag and the server check.
        /// </summary>
        void stopWatchTimer_OnReccurenceEvent()
        {
            if (AppFunctions.IsEditor())
                return;

            // The handler is only attached when automatic saving is on. Checking the flag again
            // here also covers a tick that is already running when the flag is switched off.
            DailyExportAllTask();

            if (Property_AutomaticSaving)
            {
                StoreData(stopWatchTimer.CurrentDate);
            }
        }

        /// <summary>
        /// Fire-and-forget. Overlapping ticks queue on _StoreLock inside StoreChannelsData.
        /// </summary>
        private void StoreData(DateTime dtTimeStamp)
        {
            Task.Factory.StartNew(() =>
            {
                StoreChannelsData(dtTimeStamp);
            });
        }


        /// <summary>
        /// The final store runs synchronously with the current time, so the latest values are
        /// written before the timer stops. Any exception is logged, and TurnOff does not fail.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            try
            {
                StoreChannelsData(DateTime.Now);

                if (stopWatchTimer.IsRunning)
                {
                    stopWatchTimer.Stop();
                }

                stopWatchTimer.OnReccurenceEvent -= stopWatchTimer_OnReccurenceEvent;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The monitor gets the channel list, trends are calculated and an initial snapshot is
        /// stored before the first tick.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            SendChannelsToMonitor();
            _RootGroup.TrendCalculation();
            StoreData(DateTime.Now);
            // The timer is started only here, after all components are on, so the first ticks
            // see other components' values. It runs even with automatic saving off, so switching
            // it on later only needs the handler.
            stopWatchTimer.Start(200, 15);
        }

        /// <summary>
        /// Only the timer is stopped; the handler stays attached for a later restart.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();
            stopWatchTimer.Stop();
        }

        /// <summary>
        /// If the base class does not handle the name, a public method named Trigger{name}Changed
        /// is called through reflection. For example, "InputList" calls TriggerInputListChanged. A
        /// missing method or a failing cast is logged, and the result stays false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bRet)
            {
                try
                {
                    bRet = (bool)GetType().InvokeMember(string.Format("Trigger{0}Changed", sInternalPropertyName), BindingFlags.InvokeMethod, null, this, new object[] { value, errorMessage });
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(string.Format("ConsumptionValueStorage: Failed to TriggerValue {0}", ex.Message));
                }
            }
            return bRet;
        }

        public bool TriggerDailyDataExportChanged(object value, ref string ErrorMessages)
        {
            DailyDataExport = (bool) value;

            return true;
        }

        /// <summary>
        /// The tree is reconciled first, then the new list is persisted, which is skipped when no
        /// config store is connected. Last, the monitor receives the updated channels. Any
        /// exception returns false with its message.
        /// </summary>
        public bool TriggerInputListChanged(object value, ref string ErrorMessage)
        {
            try
            {
                SetChannelsDefinitions((ConsumptionValueStorageChannelList)value);
                ConfigValuesStore("InputList", Inputs);
                SendChannelsToMonitor();
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
            return true;
        }


        /// <summary>
        /// The value goes through a numeric conversion before ToBoolean, so any non-zero number
        /// means true. Only the handler is attached or detached; the timer keeps running either
        /// way.
        /// </summary>
        public bool TriggerAutomaticSavingChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this.Property_AutomaticSaving = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(Value));
                if (Property_AutomaticSaving)
                {
                    stopWatchTimer.OnReccurenceEvent -= stopWatchTimer_OnReccurenceEvent;
                    stopWatchTimer.OnReccurenceEvent += stopWatchTimer_OnReccurenceEvent;
                }
                else
                {
                    stopWatchTimer.OnReccurenceEvent -= stopWatchTimer_OnReccurenceEvent;
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRet;
        }

        /// <summary>
        /// The next export uses the new path. The folder for it is only created at TurnOn.
        /// </summary>
        public bool TriggerExportPathChanged(object value, ref string ErrorMessage)
        {
            Property_ExportPath = (string)value;

            return true;
        }


        /// <summary>
        /// The value is not inspected, so any received value, true or false, starts an export.
        /// </summary>
        private void SPHandler_TriggerExportInput(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                TriggeredExportAll();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Attributes edited in the monitor are copied onto the matching channels. The full list is
        /// then sent back, so the monitor shows the merged state.
        /// </summary>
        private void SPHandler_Monitor(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value is ConsumptionValueStorageToMonitorData)
            {
                UpdateChannelsAttributes(((ConsumptionValueStorageToMonitorData)value).Channels);
                SendChannelsToMonitor();
            }
        }

        /// <summary>
        /// Acts only when automatic saving is off, and then stands in for the timer. The store runs
        /// in a task, so this TrendCalculation can run before that store ends; the store task
        /// calculates trends again afterwards.
        /// </summary>
        private void SpHandler_SaveTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!Property_AutomaticSaving)
            {
                DailyExportAllTask();
                StoreData(DateTime.Now);
                _RootGroup.TrendCalculation();
            }
        }


        /// <summary>
        /// AutoIncrementID is appended, so each instance has its own store identifier.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "ConsumptionDB" + AutoIncrementID;
        }

        public void ConnectToDataStore(Utils.Database.IDatabaseAccess acc)
        {
            _DBAccess = acc;
            _DatabaseStorage.Initialize(_DBAccess);
        }

        public void DisconnectFromDataStore()
        {
            _DatabaseStorage.Uninitialize();
        }

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
        {
            _RTConfigValues = CDbAM;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// There is no null check, so this throws if no config store is connected.
        /// ConfigValuesStore skips the write in that case instead.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Reports only the channel list as a config value kept by this component.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList slPropNames = new StringList();
            slPropNames.Add("InputList");
            return slPropNames;
        }

        /// <summary>
        /// Inputs is replaced only when the stored value is a channel list. Otherwise the default
        /// or current list stays.
        /// </summary>
        private void ChannelDefinitionLoad()
        {
            ConsumptionValueStorageChannelList newDefinition = ConfigValuesLoad("InputList") as ConsumptionValueStorageChannelList;
            if (newDefinition != null)
            {
                this.Inputs = newDefinition;
            }
        }

        /// <summary>
        /// Copies stored attributes onto the existing channels instead of replacing the list.
        /// Stored channels with no match in Inputs are skipped.
        /// </summary>
        private void RuntimeValues_Load()
        {
            try
            {
                ConsumptionValueStorageChannelList vals = ConfigValuesLoad("InputList") as ConsumptionValueStorageChannelList;
                if (vals != null)
                {
                    UpdateChannelsAttributes(vals.Values);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The tree's values are stored, the date is recorded and trends are recalculated, all
        /// under the lock. If the store throws, the date and trends are left as they were and the
        /// error is logged.
        /// </summary>
        private void StoreChannelsData(DateTime TimeStamp)
        {
            lock (_StoreLock)
            {
                try
                {
                    _RootGroup.Store(_DatabaseStorage, TimeStamp);

                    _LastStoreDate = TimeStamp;
                    _RootGroup.TrendCalculation();

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Each incoming channel is matched through Inputs.GetCandidate. Unmatched channels are
        /// ignored.
        /// </summary>
        private void UpdateChannelsAttributes(IEnumerable<ConsumptionValueStorageChannel> channels)
        {
            foreach (ConsumptionValueStorageChannel channel in channels)
            {
                ISharedPropertyCandidate cand = Inputs.GetCandidate(channel);
                if (cand != null)
                {
                    cand.CopyFrom(channel);
                }
            }
        }

        /// <summary>
        /// The monitor also gets the database access layer, so it can query stored values itself.
        /// </summary>
        private void SendChannelsToMonitor()
        {

            SPOutMonitor.SendValue(new ConsumptionValueStorageToMonitorData()
            {
                Channels = Inputs.Values,
                ComponentDbAccessLayer = _DatabaseStorage,
                GroupColors = GroupColorList
            });
        }

        /// <summary>
        /// UpdatePropertyList reports removed channels, which are deleted from the tree at once.
        /// Kept or added channels arrive as pairs of new and old: a null old one marks an insert,
        /// and a changed name marks a rename.
        /// </summary>
        private void SetChannelsDefinitions(ConsumptionValueStorageChannelList newChannelList)
        {
            List<ConsumptionValueStorageChannel> insertCandidates = new List<ConsumptionValueStorageChannel>();
            List<ConsumptionValueStorageChannel> renameCandidates = new List<ConsumptionValueStorageChannel>();



            Inputs.UpdatePropertyList(newChannelList,
                (ConsumptionValueStorageChannel r) =>
                {
                    _RootGroup.DeleteChannel(r);
                }, (ConsumptionValueStorageChannel n, ConsumptionValueStorageChannel o) =>
                {
                    if (o == null)
                        insertCandidates.Add(n);
                    else if (o != null && !string.Equals(n.GetName(), o.GetName()))
                    {
                        renameCandidates.Add(o);
                    }
                });

            //dictionary used to bring the shared property bag in the right order
            Dictionary<SharedProperty, string> renameRelations = new Dictionary<SharedProperty, string>();

            foreach (ConsumptionValueStorageChannel cand in renameCandidates)
            {
                _RootGroup.RenameChannel(cand, renameRelations);
            }



            SharedPropertyBagExtra.RenameSharedProperties(SharedProperties, renameRelations);

            foreach (ConsumptionValueStorageChannel cand in insertCandidates)
            {
                _RootGroup.InsertChannel(cand);
            }

            // Run after deletes, renames and inserts, so any group left empty by them is removed
            // before the tree's properties are set up again.
            _RootGroup.DeleteEmptyGroups();
            _RootGroup.InitializeStaticProperties();
        }

        /// <summary>
        /// The display name is built by replacing known parts of the internal name with resource
        /// texts. For example, a name containing "TodaySum" gets the
        /// "ConsumptionStorage.SpTodaySum" text in that place, and the rest stays.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            base.GetAdditionalInfo(spName, spinf);
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            string sTranslated = spName.Replace("TodayTrend", TranslateDynSpName(spName, "ConsumptionStorage.SpTodayTrend"));
            sTranslated = sTranslated.Replace("WeekTrend", TranslateDynSpName(spName, "ConsumptionStorage.SpWeekTrend"));
            sTranslated = sTranslated.Replace("MonthTrend", TranslateDynSpName(spName, "ConsumptionStorage.SpMonthTrend"));
            sTranslated = sTranslated.Replace("YearTrend", TranslateDynSpName(spName, "ConsumptionStorage.SpYearTrend"));


            sTranslated = sTranslated.Replace("TodaySum", TranslateDynSpName(spName, "ConsumptionStorage.SpTodaySum"));
            sTranslated = sTranslated.Replace("WeekSum", TranslateDynSpName(spName, "ConsumptionStorage.SpWeekSum"));
            sTranslated = sTranslated.Replace("MonthSum", TranslateDynSpName(spName, "ConsumptionStorage.SpMonthSum"));
            sTranslated = sTranslated.Replace("YearSum", TranslateDynSpName(spName, "ConsumptionStorage.SpYearSum"));

            sTranslated = sTranslated.Replace("Input", TranslateDynSpName(spName, "ConsumptionStorage.SpInput"));

            sTranslated = sTranslated.Replace("AmountBudgetAlarm", TranslateDynSpName(spName, "ConsumptionStorage.SpAmountBudgetAlarm"));
            sTranslated = sTranslated.Replace("CostsBudgetAlarm", TranslateDynSpName(spName, "ConsumptionStorage.SpCostsBudgetAlarm"));

            sTranslated = sTranslated.Replace("SpDirAmount", TranslateDynSpName(spName, "ConsumptionStorage.SpDirAmount"));
            sTranslated = sTranslated.Replace("SpDirCost", TranslateDynSpName(spName, "ConsumptionStorage.SpDirCost"));
            sTranslated = sTranslated.Replace("SpDirTrend", TranslateDynSpName(spName, "ConsumptionStorage.SpDirTrend"));
            sTranslated = sTranslated.Replace("SpDirSum", TranslateDynSpName(spName, "ConsumptionStorage.SpDirSum"));
            sTranslated = sTranslated.Replace("SpDirChannels", TranslateDynSpName(spName, "ConsumptionStorage.SpDirChannels"));

            spinf.DisplayName = sTranslated;

            // The matching shared property takes the name too, but only if it exists and the
            // result is not empty.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Returns the resource text for ResKey.
        /// </summary>
        private string TranslateDynSpName(string SPName, string ResKey) 
        {
            string tmp = SPName;
            tmp = PDRes.GetString(ResKey);
            return tmp;
        }

        /// <summary>
        /// Outside a server, the not-available text is sent instead of exporting.
        /// </summary>
        private void TriggeredExportAll()
        {
            try
            {
                if (!AppFunctions.IsServer())
                {
                    SPTriggerExportOutput.SendValue(VisualRes.COSUMPTIONEXPORT_NOT_AVAILABLE);
                    return;
                }
                ExportAllData();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Three gates apply: the flag, the server check and the calendar date. For example, an
        /// export at 23:50 on day D lets the first tick after midnight export again, because D+1
        /// &gt; D. _TimeOfLastDataExport is only set after a successful export, so a failed one is
        /// retried on later ticks.
        /// </summary>
        private void DailyExportAllTask()
        {
            if (!DailyDataExport)
            {
                return;
            }

            if (!AppFunctions.IsServer())
            {
                SPTriggerExportOutput.SendValue(VisualRes.COSUMPTIONEXPORT_NOT_AVAILABLE);
                return;
            }

            if (DateTime.Now.Date > _TimeOfLastDataExport.Date)
            {
                ExportAllData();
            }
        }

        /// <summary>
        /// Export Channels to the Export Path 
        /// </summary>
        private async void ExportAllData() 
        {
            try
            {
                if (string.IsNullOrEmpty(this.Property_ExportPath))
                {
                    SPTriggerExportOutput.SendValue(VisualRes.CONSUMPTIONEXPORT_NO_FILENAME);
                    return;
                }

                // Sent before the running check, so a request that arrives during an export also
                // gets this text.
                SPTriggerExportOutput.SendValue(VisualRes.CONSUMPTIONEXPORT_IS_RUNNING);

                if (!bExportRunning) 
                {
                    bExportRunning = true;
                    try
                    {
                        // The access layer receives the previous last date and returns the newest
                        // exported date, which becomes the start point for the next export.
                        DateTime LastDateTime = await _DatabaseStorage.ExportAllData(Property_ExportPath, _LastExportDate);
                        _LastExportDate = LastDateTime;
                        
                        SPTriggerExportOutput.SendValue(string.Format(VisualRes.CONSUMPTIONEXPORT_LAST_DATE, _LastExportDate?.ToString(Thread.CurrentThread.CurrentCulture)));

                        // A MinValue result is stored as null, so the next export is passed null
                        // and not MinValue.
                        if (_LastExportDate == DateTime.MinValue) 
                        {
                            _LastExportDate = null;
                        }
                        // Set only on success; this is the date DailyExportAllTask compares
                        // against.
                        _TimeOfLastDataExport = DateTime.Now;
                    }
                    finally
                    {
                        // Cleared even when the export throws, so later exports are not blocked.
                        bExportRunning = false;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void ExportData()
        {
            
        }

        /// <summary>
        /// ChannelList is saved as csv (UTF 8)
        /// Delimiter: Semicolon
        /// </summary>
        private async void ExportChannelsData()
        {
            await Task.Run(() =>
            {
                StringBuilder sbStatement = new StringBuilder();
                foreach (ConsumptionValueStorageChannel cha in Inputs.Values)
                {
                    sbStatement.Append(string.Format("ChannelName = '{0}' AND ValueType = {1}", Convert.ToString((object)cha.ChannelID).Replace("'", "''"), (int)cha.ValueType));
                    if (cha != Inputs.Values.LastOrDefault())
                    {
                        sbStatement.Append(" OR ");
                        continue;
                    }
                }
                DBQueryList rows = _DatabaseStorage.GetRows(sbStatement.ToString());

                if (rows.Count > 0)
                {
                    StringBuilder sbResult = new StringBuilder();
                    var columnNames = _DatabaseStorage.GetColumnNames();
                    sbResult.AppendLine(columnNames.Take(columnNames.Count).Aggregate((string current, string next) => current + ";" + next));
                    foreach (object[] row in rows)
                    {
                        sbResult.AppendLine(row.Aggregate((object current, object next) => current?.ToString() + ";" + next?.ToString()).ToString());
                    }

                    try
                    {
                        string dir = Path.GetDirectoryName(Property_ExportPath);
                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        File.WriteAllText(Property_ExportPath, sbResult.ToString());
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
            });
        }
        /// <summary>
        /// Called at TurnOn so the export folder exists before any export. An empty path is
        /// skipped, and any IO error is logged so that TurnOn continues.
        /// </summary>
        private void CreateExportFolder() 
        {
            try
            {
                if (string.IsNullOrEmpty(Property_ExportPath))
                {
                    return;
                }
                string dir = Path.GetDirectoryName(Property_ExportPath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
